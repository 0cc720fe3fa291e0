/*
 * Copies objects from Amazon S3 buckets and folders into a local or network directory tree,
 * optionally saving all or only the most recent versions of each object. For each selected item, a
 * thread-pool task pages through the S3 listing. It queues each page of files and pushes
 * sub-folders on a stack. Meanwhile the calling thread drains the queue, downloads files in byte
 * ranges with retries, and recurses into the stacked sub-folders when the full hierarchy was
 * chosen. Two timers poll the stored job state every two seconds, setting a pause flag or
 * cancelling a shared token that the long loops check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Amazon.S3.Model;
using System.IO;
using Amazon.S3;
using System.Threading;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using CloudInterfaces;
namespace S3Implementation
{
    /// <summary>
    /// ICloudBackupEngine for S3. Each folder pass resets the per-folder fields below. The listing
    /// task, the two timer callbacks and the downloading thread all share them, so the locks and
    /// volatile fields guard the values those threads exchange.
    /// </summary>
    public class CS3BackupEngine : ICloudBackupEngine
    {
        /// <summary>
        /// Message that StartBackup hands back when the run was not cancelled.
        /// CheckCancellationAndPauseStatus sets it to "Aborted By User" and DownloadFile sets it to
        /// "License Limit Exceeded".
        /// </summary>
        volatile private string m_strErrMsg = "";
        /// <summary>
        /// Shared stop signal. In this class only KillJob cancels it, from a timer callback. The
        /// listing loop, the wait loops, the retry loops and the S3 GET requests all observe it.
        /// </summary>
        volatile private CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Guards queueS3Objects, which the listing task fills and the downloading thread drains.
        /// </summary>
        Object lockQueue = new Object();
        /// <summary>
        /// Guards m_taskStatus, which the listing task writes and the folder passes read.
        /// </summary>
        Object lockTaskStatus = new Object();
        /// <summary>
        /// Serialises calls into CLogger, which come from the listing task, the timer callbacks and
        /// the downloading thread.
        /// </summary>
        Object lockErrorLogFile = new Object();
        /// <summary>
        /// Producer/consumer queue where each entry is one listing page's files, with folder
        /// placeholder keys left out. A page with no files still adds an empty list, and that is
        /// what lets a folder pass see that listing has produced its first page.
        /// </summary>
        Queue<List<Amazon.S3.Model.S3Object>> queueS3Objects = new Queue<List<S3Object>>();
        /// <summary>
        /// Bytes backed up in the current folder pass. It is reset per folder, passed to the folder
        /// summary after each file, and added to cSessionInfo.lTotalBackupSize when the pass ends.
        /// </summary>
        long lTotalBackpSize;
        /// <summary>
        /// Buffered backup-log entries keyed by destination file path. DownloadFile adds a
        /// Processing entry, UpdateFileDetailAndFolderDetail overwrites it with the outcome and
        /// flushes the buffer at 5000 entries, and the folder passes flush whatever remains.
        /// </summary>
        Dictionary<string, ReadWriteXml.CFileDetail> m_FilesDetails = new Dictionary<string, ReadWriteXml.CFileDetail>();

        /// <summary>
        /// Per-folder failure and success tallies that decide whether the folder summary ends as
        /// Completed or Failed; both are reset at the start of each folder pass.
        /// </summary>
        long lFailedFileCount;
        long lSuccessFileCount;
        /// <summary>
        /// Written by Tracker on a timer thread and polled by CheckCancellationAndPauseStatus on
        /// the worker threads.
        /// </summary>
        private volatile bool m_bIsPaused;
        /// <summary>
        /// Timer that runs Tracker every two seconds so pause and resume requests stored in the job
        /// status are noticed.
        /// </summary>
        System.Threading.Timer m_timerToTrackPauseAndResume;
        /// <summary>
        /// Timer that runs KillJob every two seconds so stop requests stored in the job status are
        /// noticed.
        /// </summary>
        System.Threading.Timer m_timerToKillProcess;
        /// <summary>
        /// Outcome of the current listing task. It is reset to Complete before each folder, set to
        /// Failed when the first page cannot be listed, and set to PartiallyComplete when a later
        /// page cannot be listed.
        /// </summary>
        EnumTaskStatus m_taskStatus;
        /// <summary>
        /// Entry point. It clears the saved current-progress file and starts the pause and stop
        /// timers. It then hands each selected bucket or folder to the full-hierarchy or
        /// current-folder pass according to its check state, skipping objects with any other state.
        /// The loop ends early on cancellation or when a pass returns false, which happens only
        /// when DownloadFile hits the license limit.
        /// </summary>
        public void StartBackup(ICloudConnection s3CloudConnection, List<CloudInterfaces.ICloudObject> sourceSelectedObjects, IMigrationFilter cFilterInfo, string destinationPath,
           string strProjectGuid, string strJobGuid, int sessionId, ref bool bIsPaused, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator
            , CancellationTokenSource cancellationTokenSource, ref string strErrMsg, ReadWriteXml.CSessionInfo cSessionInfo)
        {
            try
            {
                // Removes any current-processing file left at this job's path, so the progress
                // shown for this run starts empty.
                string strCurrentProcessingFilePath = ReadWriteXml.CPathHandle.GetCurrentProgreesDetailPath(strProjectGuid, strJobGuid);
                if (File.Exists(strCurrentProcessingFilePath))
                    File.Delete(strCurrentProcessingFilePath);
                // Both timers fire immediately and then keep running on thread-pool threads while
                // the folder passes below run on this thread.
                CreateTimer(strProjectGuid, strJobGuid, sessionId.ToString());
                CreateTimerTOKillProcess(strProjectGuid, strJobGuid, sessionId.ToString());
                // A direct cast. A connection of any other type throws InvalidCastException, the
                // catch below logs it, and no folder is processed.
                CS3Connection awsConnection = (CS3Connection)s3CloudConnection;
                // The foreach casts each element to CS3Object, so an element of another type
                // throws and the catch ends the whole run.
                foreach (CS3Object folderObject in sourceSelectedObjects)
                {
                    // An empty destination path is passed because no folder summary row exists
                    // yet. A pause blocks here until it is resumed, and only cancellation makes
                    // the call return false.
                    if (!CheckCancellationAndPauseStatus("", strProjectGuid, strJobGuid, sessionId))
                        break;
                    string strDestinationPath = destinationPath;
                    if (folderObject.GetCheckState() == DownloadType.DownloadWithFullHierarchy)
                    {

                        if (!EnumurateFullHierarchy(folderObject, awsConnection.GetAWSConnection(), cFilterInfo,
                                strDestinationPath, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                            break;
                    }
                    else if (folderObject.GetCheckState() == DownloadType.DownloadCurrentFolderOnly)
                    {
                        if (!EnumurateOnlyCurrentFolder(folderObject, awsConnection.GetAWSConnection(), cFilterInfo,
                             strDestinationPath, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                            break;
                    }
                }
                // Cancellation is checked again because it can arrive after the last pass returned
                // normally. Otherwise the engine's own message, empty or the license text, is
                // reported.
                strErrMsg = m_cancellationTokenSource.IsCancellationRequested ? "Aborted By User" : m_strErrMsg;
            }
            catch (Exception ex)
            {
                // Any exception ends the run after logging, and strErrMsg keeps the value the
                // caller passed in.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
        }


        /// <summary>
        /// Backs up one bucket or folder and then, depth first, every sub-folder its listing found.
        /// It resets the shared per-folder state, builds the local folder and records a Processing
        /// summary row. It then starts GetFilesAndFolders as a producer task and consumes its pages
        /// on this thread. It returns false only when a download hit the license limit. Listing
        /// failures, folder-creation failures and exceptions return true, so the next selected
        /// object still runs.
        /// </summary>
        private bool EnumurateFullHierarchy(CS3Object folderObject, Amazon.S3.AmazonS3Client amazonS3Client, IMigrationFilter cFilterInfo, string destinationPath,
      string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator
            , ReadWriteXml.CSessionInfo cSessionInfo)
        {
            try
            {
                lock (lockQueue)
                {

                    // Pages left from an earlier folder pass that returned early are dropped, so
                    // this pass only downloads its own listing.
                    queueS3Objects.Clear();
                }
                lock (lockTaskStatus)
                {
                    // Starts as Complete; GetFilesAndFolders downgrades it to Failed or
                    // PartiallyComplete when listing fails.
                    m_taskStatus = EnumTaskStatus.Complete;
                }
                // Per-folder tallies. The cumulative session totals in cSessionInfo are only added
                // to when this pass finishes or stops.
                lTotalBackpSize = 0;
                lSuccessFileCount = 0;
                lFailedFileCount = 0;
                m_FilesDetails.Clear();
                // Keeps the root destination so each recursive call rebuilds its path from the
                // root plus the sub-folder's full key, not from this folder's already extended
                // path.
                string strSameDestinationPath = destinationPath;
                string strBucketName = folderObject.GetBucketName();
                string prefix = null;
                // A bucket is listed with no prefix and its name becomes its path. A folder is
                // listed under its key, and its local copy goes below a directory named after the
                // bucket. Example: root D:\Backup, bucket photos and folder key 2020/trip/ end as
                // D:\Backup\photos\2020\trip once AddProgressStatusAndCreateFolder has run.
                if (folderObject.GetTypeString() == "Bucket")
                {
                    strBucketName = folderObject.GetName();
                    folderObject.SetPath(strBucketName);
                }
                else
                {
                    destinationPath = Path.Combine(destinationPath, folderObject.GetBucketName());
                    prefix = folderObject.GetPath();
                }
                // destinationPath is passed by ref and comes back as the created folder path,
                // possibly with an extended-length prefix. False means a directory could not be
                // created, or that no level needed creating.
                if (AddProgressStatusAndCreateFolder(folderObject, ref destinationPath, strProjectGuid, strJobGuid, sessionId, cSessionInfo))
                {
                    destinationPath = destinationPath.Trim();
                    ReadWriteXml.CReadWriteCurrentProcessingDetails objCurrentProcessingReadWrite = new ReadWriteXml.CReadWriteCurrentProcessingDetails();
                    // Registers the folder in the current-processing record; it is removed again
                    // once the queue has been drained.
                    objCurrentProcessingReadWrite.AddFolderDetail(new ReadWriteXml.CurrentProcessedFolderDetail() { TotalFileCount = "0", ProcessedFileCount = "0", FolderPath = destinationPath, FolderName = Path.GetFileName(destinationPath) }, strProjectGuid, strJobGuid);
                    var objReadBackupSummary = new ReadWriteXml.CReadWriteBackupSummary();
                    // The summary row uses destinationPath as FolderId. Later UpdateFolderStatus
                    // and UpdateFolderDetail calls find the row by that same path.
                    ReadWriteXml.CFolderDetail objFolderDetail = new ReadWriteXml.CFolderDetail();
                    if (folderObject.GetTypeString() == "Bucket")
                        objFolderDetail.SourcePath = folderObject.GetName();
                    else
                        objFolderDetail.SourcePath = folderObject.GetBucketName() + "/" + folderObject.GetPath();
                    objFolderDetail.DestinationPath = destinationPath;
                    objFolderDetail.SuccessFileCount = "0";
                    objFolderDetail.FailFileCount = "0";
                    objFolderDetail.Status = "Processing";
                    objFolderDetail.ErrorDetails = null;
                    objFolderDetail.FolderId = destinationPath;
                    objFolderDetail.FolderProcessedEndTime = "";
                    objFolderDetail.TotalSizeBackup = "0";
                    objReadBackupSummary.WriteBackupSummary(objFolderDetail, strProjectGuid, strJobGuid, sessionId.ToString());
                    // The producer task pushes the sub-folders it finds here. They are only read
                    // after the drain loop below has seen the task finish.
                    var stack = new Stack<CS3Object>();
                    // Runs the S3 paging on a thread-pool thread so downloads can start as soon as
                    // the first page is queued.
                    Task listingTask = Task.Run(() => { GetFilesAndFolders(strBucketName, prefix, amazonS3Client, strProjectGuid, strJobGuid, sessionId, folderObject, stack, destinationPath); });
                    int nCount = 0;
                    var taskStatus = EnumTaskStatus.Processing;
                    lock (lockQueue)
                    {
                        nCount = this.queueS3Objects.Count;
                    }
                    lock (lockTaskStatus)
                    {
                        taskStatus = this.m_taskStatus;
                    }
                    // Polls once a second until the first page is queued, the first page fails to
                    // list, or the job is cancelled. An empty first page also ends the wait,
                    // because every listed page enqueues a list.
                    while (m_cancellationTokenSource.IsCancellationRequested == false && nCount == 0 && taskStatus != EnumTaskStatus.Failed)
                    {
                        System.Threading.Thread.Sleep(1000);
                        lock (lockQueue)
                        {
                            nCount = this.queueS3Objects.Count;
                        }
                        lock (lockTaskStatus)
                        {
                            taskStatus = this.m_taskStatus;
                        }
                    }
                    // The first page could not be listed. The folder is marked Failed and true is
                    // returned, so the caller moves on to the next selected object.
                    if (taskStatus == EnumTaskStatus.Failed)
                    {
                        objReadBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                        return true;
                    }
                    // Drains until the queue is empty and the producer has finished. Also checking
                    // the task keeps the loop from ending during the gap between two pages.
                    while (queueS3Objects.Count != 0 || listingTask.IsCompleted == false)
                    {
                        List<S3Object> s3Objects = null;
                        lock (lockQueue)
                        {
                            if (queueS3Objects.Count != 0)
                            {
                                s3Objects = queueS3Objects.Dequeue();
                            }
                        }
                        // Nothing is queued yet while listing continues, so the thread waits a
                        // second and looks again.
                        if (s3Objects == null)
                        {
                            System.Threading.Thread.Sleep(1000);
                            continue;
                        }
                        // False here means the license limit was reached. The session totals are
                        // still updated before the stop propagates up to StartBackup.
                        if (EnumrateAndDownloadFile(s3Objects, folderObject, destinationPath, cFilterInfo, amazonS3Client, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                        {
                            cSessionInfo.lTotalBackupSize = cSessionInfo.lTotalBackupSize + this.lTotalBackpSize;
                            cSessionInfo.lTotalSuccessFolderCount = cSessionInfo.lTotalSuccessFolderCount + 1;
                            return false;
                        }
                    }
                    // Removes the folder from the current-processing record before the final
                    // status is written.
                    objCurrentProcessingReadWrite.RemoveFolderDetail(destinationPath, strProjectGuid, strJobGuid);
                    string value = DateTime.Now.ToString();
                    cSessionInfo.lTotalBackupSize = cSessionInfo.lTotalBackupSize + this.lTotalBackpSize;
                    cSessionInfo.lTotalSuccessFolderCount = cSessionInfo.lTotalSuccessFolderCount + 1;
                    // Writes the log entries buffered since the last 5000-entry flush, but only
                    // when logging is switched on ("1").
                    if (strBackupLogWriteOrNot == "1" && m_FilesDetails.Count != 0)
                    {
                        ReadWriteXml.CReadWriteBackupLog obj = new ReadWriteXml.CReadWriteBackupLog();
                        obj.WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionId.ToString());
                        m_FilesDetails.Clear();
                    }

                    // Cancellation overrides the tallies, and the folder is marked Aborted By
                    // User.
                    if (m_cancellationTokenSource.IsCancellationRequested == false)
                    {
                        EnumTaskStatus taskStatus1 = EnumTaskStatus.Processing;
                        lock (lockTaskStatus)
                        {
                            taskStatus1 = m_taskStatus;
                        }
                        // Example: 12 successes, no failures and a Complete listing give
                        // Completed, as does an empty folder with a Complete listing. 12 successes
                        // with a PartiallyComplete listing give Failed, and so does any failed
                        // file.
                        if ((lSuccessFileCount == 0 && lFailedFileCount == 0 && taskStatus1 == EnumTaskStatus.Complete) || (lSuccessFileCount != 0 && lFailedFileCount == 0 && taskStatus1 == EnumTaskStatus.Complete))
                            objReadBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Completed", value);
                        else if ((lSuccessFileCount != 0 && lFailedFileCount == 0 && taskStatus1 == EnumTaskStatus.PartiallyComplete) || (lSuccessFileCount == 0 && lFailedFileCount == 0 && taskStatus1 == EnumTaskStatus.PartiallyComplete) || lFailedFileCount != 0)
                            objReadBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", value);
                    }
                    else
                        objReadBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Aborted By User", value);

                    // Depth-first walk over the sub-folders pushed during listing. Stack pops the
                    // last pushed prefix first, so sibling folders run in reverse listing order. A
                    // pause blocks here, cancellation stops the walk, and a license stop returns
                    // false at once.
                    while (stack.Count > 0)
                    {
                        if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                            break;
                        if (EnumurateFullHierarchy(stack.Pop(), amazonS3Client, cFilterInfo, strSameDestinationPath, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                            return false;
                    }
                }
                else
                {
                    // The folder could not be created. A Failed summary row with zero counts and
                    // an end time is written, and nothing is listed or downloaded.
                    ReadWriteXml.CReadWriteBackupSummary objReadBackupSummary = new ReadWriteXml.CReadWriteBackupSummary();
                    ReadWriteXml.CFolderDetail objFolderDetail = new ReadWriteXml.CFolderDetail();
                    if (folderObject.GetTypeString() == "Bucket")
                    {
                        objFolderDetail.SourcePath = folderObject.GetName();
                        objFolderDetail.DestinationPath = destinationPath + "/" + folderObject.GetBucketName();
                    }
                    else
                    {
                        objFolderDetail.SourcePath = folderObject.GetBucketName() + "/" + folderObject.GetPath();
                        objFolderDetail.DestinationPath = destinationPath + "/" + folderObject.GetBucketName() + "/" + folderObject.GetPath();
                    }
                    objFolderDetail.SuccessFileCount = "0";
                    objFolderDetail.FailFileCount = "0";
                    objFolderDetail.Status = "Failed";
                    objFolderDetail.ErrorDetails = null;
                    objFolderDetail.FolderId = destinationPath;
                    objFolderDetail.FolderProcessedEndTime = DateTime.Now.ToString();
                    objFolderDetail.TotalSizeBackup = "0";
                    objReadBackupSummary.WriteBackupSummary(objFolderDetail, strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            // Reached after a logged exception; true lets the caller continue with the next
            // selected object.
            return true;
        }




        /// <summary>
        /// Same flow as EnumurateFullHierarchy for one bucket or folder, except that the
        /// sub-folders the listing pushes on the stack are never visited. Only files directly under
        /// the listed prefix are backed up. It returns false only for the license-limit stop and
        /// true in every other case, including exceptions.
        /// </summary>
        private bool EnumurateOnlyCurrentFolder(CS3Object folderObject, Amazon.S3.AmazonS3Client amazonS3Client, IMigrationFilter cFilterInfo, string destinationPath,
    string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator
            , ReadWriteXml.CSessionInfo cSessionInfo)
        {
            try
            {
                lock (lockQueue)
                {

                    queueS3Objects.Clear();
                }
                lock (lockTaskStatus)
                {
                    m_taskStatus = EnumTaskStatus.Complete;
                }
                lTotalBackpSize = 0;
                lSuccessFileCount = 0;
                lFailedFileCount = 0;
                m_FilesDetails.Clear();
                string strBucketName = folderObject.GetBucketName();
                string prefix = folderObject.GetPath();
                if (folderObject.GetTypeString() == "Bucket")
                {
                    strBucketName = folderObject.GetName();
                    folderObject.SetPath(strBucketName);
                }
                else
                {
                    destinationPath = Path.Combine(destinationPath, folderObject.GetBucketName());
                    prefix = folderObject.GetPath();
                }
                // As in the full-hierarchy pass, destinationPath comes back as the created folder
                // path, and false leads to the Failed branch below.
                if (AddProgressStatusAndCreateFolder(folderObject, ref destinationPath, strProjectGuid, strJobGuid, sessionId, cSessionInfo))
                {
                    destinationPath = destinationPath.Trim();
                    ReadWriteXml.CReadWriteCurrentProcessingDetails objCurrentProcessingReadWrite = new ReadWriteXml.CReadWriteCurrentProcessingDetails();
                    objCurrentProcessingReadWrite.AddFolderDetail(new ReadWriteXml.CurrentProcessedFolderDetail() { TotalFileCount = "0", ProcessedFileCount = "0", FolderPath = destinationPath, FolderName = Path.GetFileName(destinationPath) }, strProjectGuid, strJobGuid);
                    var objReadBackupSummary = new ReadWriteXml.CReadWriteBackupSummary();
                    ReadWriteXml.CFolderDetail objFolderDetail = new ReadWriteXml.CFolderDetail();
                    if (folderObject.GetTypeString() == "Bucket")
                        objFolderDetail.SourcePath = folderObject.GetName();
                    else
                        objFolderDetail.SourcePath = folderObject.GetBucketName() + "/" + folderObject.GetPath();
                    objFolderDetail.DestinationPath = destinationPath;
                    objFolderDetail.SuccessFileCount = "0";
                    objFolderDetail.FailFileCount = "0";
                    objFolderDetail.Status = "Processing";
                    objFolderDetail.ErrorDetails = null;
                    objFolderDetail.FolderId = destinationPath;
                    objFolderDetail.TotalSizeBackup = "0";
                    objReadBackupSummary.WriteBackupSummary(objFolderDetail, strProjectGuid, strJobGuid, sessionId.ToString());
                    // The listing task still pushes sub-folders here, but the stack is dropped
                    // when this method returns.
                    var stack = new Stack<CS3Object>();
                    Task listingTask = Task.Run(() => { GetFilesAndFolders(strBucketName, prefix, amazonS3Client, strProjectGuid, strJobGuid, sessionId, folderObject, stack, destinationPath); });
                    int nCount = 0;
                    var taskStatus = EnumTaskStatus.Processing;
                    lock (lockQueue)
                    {
                        nCount = this.queueS3Objects.Count;
                    }
                    lock (lockTaskStatus)
                    {
                        taskStatus = this.m_taskStatus;
                    }
                    // Waits for the first listing page, a first-page failure or cancellation,
                    // polling once a second.
                    while (m_cancellationTokenSource.IsCancellationRequested == false && nCount == 0 && taskStatus != EnumTaskStatus.Failed)
                    {
                       System.Threading.Thread.Sleep(1000);
                        lock (lockQueue)
                        {
                            nCount = this.queueS3Objects.Count;
                        }
                        lock (lockTaskStatus)
                        {
                            taskStatus = this.m_taskStatus;
                        }
                    }
                    if (taskStatus == EnumTaskStatus.Failed)
                    {
                        objReadBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                        return true;
                    }
                    // Drains every queued page of this folder until the producer task has
                    // finished.
                    while (queueS3Objects.Count != 0 || listingTask.IsCompleted == false)
                    {
                        List<S3Object> s3Objects = null;
                        lock (lockQueue)
                        {
                            if (queueS3Objects.Count != 0)
                            {
                                s3Objects = queueS3Objects.Dequeue();
                            }
                        }
                        if (s3Objects == null)
                        {
                            System.Threading.Thread.Sleep(1000);
                            continue;
                        }
                        // False means the license limit was reached, so session totals are updated
                        // and the run is stopped.
                        if (EnumrateAndDownloadFile(s3Objects, folderObject, destinationPath, cFilterInfo, amazonS3Client, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                        {
                            cSessionInfo.lTotalBackupSize = cSessionInfo.lTotalBackupSize + this.lTotalBackpSize;
                            cSessionInfo.lTotalSuccessFolderCount = cSessionInfo.lTotalSuccessFolderCount + 1;
                            return false;
                        }
                    }
                    ReadWriteXml.CReadWriteCurrentProcessingDetails objCurrentProcessing = new ReadWriteXml.CReadWriteCurrentProcessingDetails();
                    objCurrentProcessing.RemoveFolderDetail(destinationPath, strProjectGuid, strJobGuid);
                    string value = DateTime.Now.ToString();
                    cSessionInfo.lTotalBackupSize = cSessionInfo.lTotalBackupSize + this.lTotalBackpSize;
                    cSessionInfo.lTotalSuccessFolderCount = cSessionInfo.lTotalSuccessFolderCount + 1;
                    // Flushes the remaining buffered backup-log entries for this folder when
                    // logging is on.
                    if (strBackupLogWriteOrNot == "1" && m_FilesDetails.Count != 0)
                    {
                        ReadWriteXml.CReadWriteBackupLog obj = new ReadWriteXml.CReadWriteBackupLog();
                        obj.WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionId.ToString());
                        m_FilesDetails.Clear();
                    }
                    // Same status rule as the full-hierarchy pass: Completed needs no failed file
                    // and a Complete listing, and cancellation gives Aborted By User.
                    if (m_cancellationTokenSource.IsCancellationRequested == false)
                    {
                        EnumTaskStatus taskStatus1 = EnumTaskStatus.Processing;
                        lock (lockTaskStatus)
                        {
                            taskStatus1 = m_taskStatus;
                        }
                        if ((lSuccessFileCount == 0 && lFailedFileCount == 0 && taskStatus1 == EnumTaskStatus.Complete) || (lSuccessFileCount != 0 && lFailedFileCount == 0 && taskStatus1 == EnumTaskStatus.Complete))
                            objReadBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Completed", value);
                        else if ((lSuccessFileCount != 0 && lFailedFileCount == 0 && taskStatus1 == EnumTaskStatus.PartiallyComplete) || (lSuccessFileCount == 0 && lFailedFileCount == 0 && taskStatus1 == EnumTaskStatus.PartiallyComplete) || lFailedFileCount != 0)
                            objReadBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", value);
                    }
                    else
                        objReadBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Aborted By User", value);
                }
                else
                {
                    // Folder creation failed, so a Failed summary row is recorded and the caller
                    // continues with the next selected object.
                    ReadWriteXml.CReadWriteBackupSummary objReadBackupSummary = new ReadWriteXml.CReadWriteBackupSummary();
                    ReadWriteXml.CFolderDetail objFolderDetail = new ReadWriteXml.CFolderDetail();
                    if (folderObject.GetTypeString() == "Bucket")
                    {
                        objFolderDetail.SourcePath = folderObject.GetName();
                        objFolderDetail.DestinationPath = destinationPath + "/" + folderObject.GetBucketName();
                    }
                    else
                    {
                        objFolderDetail.SourcePath = folderObject.GetBucketName() + "/" + folderObject.GetPath();
                        objFolderDetail.DestinationPath = destinationPath + "/" + folderObject.GetBucketName() + "/" + folderObject.GetPath();
                    }
                    objFolderDetail.SuccessFileCount = "0";
                    objFolderDetail.FailFileCount = "0";
                    objFolderDetail.Status = "Failed";
                    objFolderDetail.ErrorDetails = null;
                    objFolderDetail.FolderId = destinationPath;
                    objFolderDetail.FolderProcessedEndTime = DateTime.Now.ToString();
                    objFolderDetail.TotalSizeBackup = "0";
                    objReadBackupSummary.WriteBackupSummary(objFolderDetail, strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }


        /// <summary>
        /// Builds the local directory chain for a bucket or folder under destinationPath, one level
        /// per key segment, and returns the final path through the ref parameter. Each segment
        /// loses characters Windows forbids and any trailing dot. A file already holding a level's
        /// name is renamed aside and recorded, and missing directories are created. It returns true
        /// only when this call created at least one directory and no creation threw.
        /// </summary>
        private bool AddProgressStatusAndCreateFolder(CS3Object folderObject, ref string destinationPath, string strProjectGuid, string strJobGuid,
            int sessionId, ReadWriteXml.CSessionInfo cSessionInfo)
        {
            bool bResult = false;
            try
            {
                ReadWriteXml.CReadWriteProgressStatus objProgress = new ReadWriteXml.CReadWriteProgressStatus();
                objProgress.WriteOrUpdateJobStatus("Start Processing folder " + folderObject.GetPath(), strProjectGuid, strJobGuid);

                string strFolderName = string.Empty;
                // A bucket maps to a single level named after it. A folder key loses its trailing
                // '/', and each remaining '/' becomes a directory level. Example: key 2020/trip/
                // gives the segments 2020 and trip.
                if (folderObject.GetTypeString() == "Bucket")
                    strFolderName = folderObject.GetName();
                else
                {
                   
                    strFolderName = folderObject.GetPath();
                    strFolderName = strFolderName.Substring(0, strFolderName.Length - 1);
                }
                strFolderName = strFolderName.Replace('/', Path.DirectorySeparatorChar);
                string[] hierarchyFolders = strFolderName.Split(Path.DirectorySeparatorChar);
                Validator objValidator = new Validator();
                for (int i = 0; i < hierarchyFolders.Length; i++)
                {
                    string folderNameTemp = hierarchyFolders[i];
                    objValidator.ReplaceInvalidChar(ref folderNameTemp, "*:?<>|\\/\"");
                    // A trailing dot becomes '_', so segment v1. is created as v1_. An empty
                    // segment, as from a key containing "//", throws at this index, and the outer
                    // catch returns the result so far.
                    if (folderNameTemp[folderNameTemp.Length - 1] == '.')
                    {
                        folderNameTemp = folderNameTemp.Substring(0, folderNameTemp.Length - 1);
                        folderNameTemp += "_";
                    }
                    hierarchyFolders[i] = folderNameTemp;
                }
                 // Records that an extended-length prefix is already in place, so longer levels
                 // added later do not receive a second one.
                 bool bAddNetworkWindowsPrefix = false;
                for (int i = 0; i < hierarchyFolders.Length; i++)
                {
                    destinationPath = System.IO.Path.Combine(destinationPath, hierarchyFolders[i]);
                    destinationPath=destinationPath.Trim();
                    // On Windows, from 248 characters on, the path switches to extended-length
                    // form. A UNC path \\server\share becomes \\?\UNC\server\share, and a drive
                    // path gets \\?\ in front. After that the path starts with backslashes, so
                    // later iterations take the network branch and the flag leaves the path
                    // unchanged.
                    if (destinationPath.Length >= 248 && Path.DirectorySeparatorChar == '\\')
                    {
                       if(IsNetworkPathForLogPathExist(destinationPath,  strProjectGuid,  strJobGuid,  sessionId.ToString()))
                        {
                            if(bAddNetworkWindowsPrefix==false)
                            {
                                destinationPath = destinationPath.Substring(2);
                                destinationPath = @"\\?\UNC\" + destinationPath;
                                bAddNetworkWindowsPrefix = true;
                            }
                        }
                        else
                        {
                            destinationPath = @"\\?\" + destinationPath;
                            bAddNetworkWindowsPrefix = true;
                        }  
                    }
                    // A file with this level's name would block the directory. It is moved to a
                    // free name from GetRenamedFileName, the move is written to the summary as a
                    // rename, and cSessionInfo.lTotalRenameCount grows by one.
                    if (File.Exists(destinationPath))
                    {
                        string strRenameFileName = GetRenamedFileName(sessionId, strProjectGuid, strJobGuid, destinationPath);
                        File.Move(destinationPath, strRenameFileName);

                        ReadWriteXml.CReadWriteBackupSummary obj3 = new ReadWriteXml.CReadWriteBackupSummary();
                        ReadWriteXml.CRenameFileDetail objRenameFileDetail = new ReadWriteXml.CRenameFileDetail();
                        objRenameFileDetail.OldFileName = destinationPath;
                        objRenameFileDetail.NewFileName = strRenameFileName;
                        string strFolderPathToWrite = "";
                        // The rename record is stored under the renamed file's parent directory.
                        // The length test decides whether the first four characters are dropped
                        // before the parent is taken.
                        if ((destinationPath.Length - hierarchyFolders[i].Length) < 248)
                        {
                            strFolderPathToWrite = Path.GetDirectoryName(destinationPath.Substring(4));
                        }
                        else
                        {
                            strFolderPathToWrite = Path.GetDirectoryName(destinationPath);
                        }
                        obj3.WriteRenameDetails(objRenameFileDetail, strFolderPathToWrite, strProjectGuid, strJobGuid, sessionId.ToString());
                        cSessionInfo.lTotalRenameCount += 1;
                    }
                    // Existing directories are reused without touching bResult. A creation error
                    // is logged and ends the loop with false, leaving destinationPath at the level
                    // that failed.
                    if (Directory.Exists(destinationPath) == false)
                    {
                        try
                        {
                            if ((Directory.CreateDirectory(destinationPath)) != null)
                                bResult = true;
                        }
                        catch (Exception exp)
                        {
                            WriteErrorLog(exp, strProjectGuid, strJobGuid, sessionId.ToString());
                            bResult = false;
                            break;
                        }
                    }
                }
                // Reports the final folder path, prefixed or not, in the job's progress text.
                objProgress.WriteOrUpdateJobStatus("Creating folder " + destinationPath + " in Local....", strProjectGuid, strJobGuid);
            }
            catch (Exception ex)
            {
                // An exception elsewhere, such as from the file move, is logged, and the current
                // bResult is returned.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return bResult;
        }

        /// <summary>
        /// this function is to check whether s3 object is to downloaded or not by checking versioncheck and filtercheck.
        /// </summary>
        private bool DownloadVersion(CS3Object folderObject, S3Object s3Object, string destinationPath, IMigrationFilter cFilterInfo, Amazon.S3.AmazonS3Client
            awss3Client, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, ReadWriteXml.CSessionInfo cSessionInfo)
        {
            // Returns false only when a download inside hit the license limit. Filtered-out
            // objects, skipped versions and exceptions all return true, so the page loop goes on.
            try
            {
                // With versions included, the object's version list is fetched and each chosen
                // version is saved as a separately numbered file. Otherwise only the current
                // object is downloaded under its own name.
                if (cFilterInfo.GetIncludeVersionCheck())
                {
                    if (cFilterInfo.GetAllVersionsCheck())
                    {
                        if (DownLoadAllVersions(folderObject, s3Object, destinationPath, cFilterInfo, awss3Client, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                            return false;
                    }
                    else
                    {
                        // A non-numeric setting makes Convert.ToInt32 throw; the catch logs it and
                        // the object is skipped with true.
                        int numberOfRecentVersions = Convert.ToInt32(cFilterInfo.GetNumberOfRecentVersions());
                        if (DownLoadRecentVersions(folderObject, s3Object, destinationPath, cFilterInfo, awss3Client, numberOfRecentVersions, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                            return false;
                    }
                }

                else
                {
                    // The local name is the key with the folder's prefix removed. For a bucket the
                    // whole key is used, and the bucket name is stored on the folder object for
                    // the GET requests. Example: folder path docs/ and key docs/a.txt give a.txt.
                    string fileName = string.Empty;
                    if (folderObject.GetTypeString() == "Bucket")
                    {
                        fileName = s3Object.Key.Substring(0);
                        folderObject.SetBucketName(folderObject.GetName());
                    }
                    else
                        fileName = s3Object.Key.Substring(folderObject.GetPath().Length);
                    Validator validator = new Validator();
                    // Characters invalid in Windows names are replaced, and a trailing dot becomes
                    // '_' as it does for folder levels.
                    validator.ReplaceInvalidChar(ref fileName, "*:?<>|\\/\"");
                    if (fileName[fileName.Length - 1] == '.')
                    {
                        fileName = fileName.Substring(0, fileName.Length - 1);
                        fileName += "_";
                    }
                    // DownloadFile runs only when the filter accepts the object's date and
                    // extension. A rejected object returns true without being counted.
                    if (CheckFilter(cFilterInfo, s3Object.LastModified, System.IO.Path.GetExtension(fileName), strProjectGuid, strJobGuid, sessionId) &&
                        DownloadFile(folderObject, s3Object, fileName, destinationPath, awss3Client, "", s3Object.Size, cFilterInfo, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                        return false;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }

        /// <summary>
        /// this function is to download all versions of the file from s3 to destinationPath
        /// </summary>
        private bool DownLoadAllVersions(CS3Object folderObject, S3Object s3Object, string destinationPath, IMigrationFilter cFilterInfo, Amazon.S3.AmazonS3Client awss3Client,
            string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, ReadWriteXml.CSessionInfo cSessionInfo)
        {
            // Versions are listed before anything is written, and each version's own LastModified
            // date decides whether it passes the filter.
            try
            {
                // Base name for the version files; GetFileName later inserts the version number
                // before the extension.
                string fileNameWithextension = string.Empty;
                if (folderObject.GetTypeString() == "Bucket")
                {
                    fileNameWithextension = s3Object.Key.Substring(0);
                    folderObject.SetBucketName(folderObject.GetName());
                }
                else
                    fileNameWithextension = s3Object.Key.Substring(folderObject.GetName().Length);

                string errMsg = "";
                List<ListVersionsResponse> listVersionsResponses = new List<ListVersionsResponse>();
                int totalNoOfVersions = 0;
                // Listing retry. retryCount starts at 1 and the loop repeats while it is at most
                // 3, so at most three attempts run. The waits after each failure are 5, 10 and 20
                // seconds, doubling each time.
                int retryCount = 1;
                bool bRetry = false;
                int sleepTimeInMilliseconds = 5000;
                do
                {
                    if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                        break;
                    if (GetVersionsOfFile(listVersionsResponses, folderObject, s3Object, awss3Client, ref totalNoOfVersions, strProjectGuid, strJobGuid, sessionId, ref errMsg) == false)
                    {
                        // On a lost connection the partial pages are discarded and the job state
                        // shows NoInternet. The thread then checks every second until a network is
                        // available or the job is cancelled, and then retries.
                        if (errMsg == "No Internet")
                        {
                            listVersionsResponses.Clear();
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());

                            ReadWriteXml.CReadWriteJobStatus objReadWriteJobStatus = new ReadWriteXml.CReadWriteJobStatus();
                            objReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() && m_cancellationTokenSource.IsCancellationRequested == false)
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                            WriteErrorLog(new Exception("Internet Avialble"), strProjectGuid, strJobGuid, sessionId.ToString());
                            objReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            retryCount++;
                            bRetry = true;
                        }
                        else
                        {
                            retryCount++;
                            bRetry = true;
                        }
                        string exp = "Error while getting Versions of File " + destinationPath + "/" + fileNameWithextension + " And Error is " + errMsg
                            + " "+ string.Format("retry Count {0}", retryCount);
                        WriteErrorLog(new Exception(exp), strProjectGuid, strJobGuid, sessionId.ToString());
                        System.Threading.Thread.Sleep(sleepTimeInMilliseconds);
                        sleepTimeInMilliseconds *= 2;
                    }
                    else
                    {
                        bRetry = false;
                    }
                } while ((retryCount <= 3) & bRetry == true);
                // All attempts failed or the job was cancelled. The object is logged and skipped
                // with true, counted neither as a success nor as a failure.
                if (retryCount >= 4 || m_cancellationTokenSource.IsCancellationRequested == true)
                {
                    string exp = "Error while getting Versions of File "+ destinationPath + "/" + fileNameWithextension + " in All Retries";
                    WriteErrorLog(new Exception(exp), strProjectGuid, strJobGuid, sessionId.ToString());
                        return true;
                }
                int versionsPending = 0;
                // Numbering counts down from the number of real versions, with delete markers
                // excluded. Example: four entries including one delete marker give 3, so the
                // versions are saved in listing order as name(Version 3.0).ext, then 2.0, then
                // 1.0.
                versionsPending = totalNoOfVersions - GetNumberOfDeletedVersions(listVersionsResponses, strProjectGuid, strJobGuid, sessionId);
                foreach (var versions in listVersionsResponses)
                {
                    if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                        break;
                    foreach (var version in versions.Versions)
                    {
                        if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                            break;
                        // Delete markers carry no content and are skipped without using up a
                        // number.
                        if (version.IsDeleteMarker == false)
                        {
                            string fileName = fileNameWithextension;
                            GetFileName(ref fileName, versionsPending, strProjectGuid, strJobGuid, sessionId);
                            if (fileName[fileName.Length - 1] == '.')
                            {
                                fileName = fileName.Substring(0, fileName.Length - 1);
                                fileName += "_";
                            }
                            // The counter drops for every real version, including ones the filter
                            // then rejects, so each number stays tied to the version's position in
                            // the list.
                            versionsPending = versionsPending - 1;
                            if (CheckFilter(cFilterInfo, version.LastModified, System.IO.Path.GetExtension(fileName), strProjectGuid, strJobGuid, sessionId)
                                && DownloadFile(folderObject, s3Object, fileName, destinationPath, awss3Client, version.VersionId, version.Size, cFilterInfo, strProjectGuid, strJobGuid, sessionId
                                , strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                                return false;

                        }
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
        /// this function is to download last download number of versions files from s3 to destinationpath
        /// </summary>
        private bool DownLoadRecentVersions(CS3Object folderObject, S3Object s3Object, string destinationPath, IMigrationFilter cFilterInfo, Amazon.S3.AmazonS3Client awss3Client, int numberOfRecentVersions,
            string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, ReadWriteXml.CSessionInfo cSessionInfo)
        {
            // Same listing and retry flow as DownLoadAllVersions, but only the first
            // numberOfRecentVersions real versions in listing order are considered for download.
            try
            {
                string fileNameWithextension = string.Empty;
                if (folderObject.GetTypeString() == "Bucket")
                {
                    fileNameWithextension = s3Object.Key.Substring(0);
                    folderObject.SetBucketName(folderObject.GetName());
                }
                else
                    fileNameWithextension = s3Object.Key.Substring(folderObject.GetName().Length);
                // Holds the reason from GetVersionsOfFile; "No Internet" selects the
                // wait-for-network branch.
                string errMsg = "";
                List<ListVersionsResponse> listVersionsResponses = new List<ListVersionsResponse>();
                int totalNoOfVersions = 0;
                int retryCount = 1;
                bool bRetry = false;
                // The wait after a failed listing attempt grows 5, 10 then 20 seconds.
                int sleepTimeInMilliseconds = 5000;
                do
                {
                    if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                        break;
                    if (GetVersionsOfFile(listVersionsResponses, folderObject, s3Object, awss3Client, ref totalNoOfVersions,
                        strProjectGuid, strJobGuid, sessionId, ref errMsg) == false)
                    {
                        if (errMsg == "No Internet")
                        {
                            listVersionsResponses.Clear();
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());

                            ReadWriteXml.CReadWriteJobStatus objReadWriteJobStatus = new ReadWriteXml.CReadWriteJobStatus();
                            objReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() && m_cancellationTokenSource.IsCancellationRequested == false)
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                            WriteErrorLog(new Exception("Internet Avialble"), strProjectGuid, strJobGuid, sessionId.ToString());
                            objReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            retryCount++;
                            bRetry = true;
                        }
                        else
                        {
                            retryCount++;
                            bRetry = true;
                        }
                        string exp = "Error while getting Versions of File " + destinationPath +
                            "/" + fileNameWithextension + " And Error is " + errMsg + " " +
                            string.Format("retry Count {0}", retryCount);
                        WriteErrorLog(new Exception(exp), strProjectGuid, strJobGuid, sessionId.ToString());
                        System.Threading.Thread.Sleep(sleepTimeInMilliseconds);
                        sleepTimeInMilliseconds *= 2;
                    }
                    else
                        bRetry = false;

                } while ((retryCount <= 3) & bRetry == true);
                // Exhausted retries or a cancellation skip the object with true after logging it.
                if (retryCount >= 4 || m_cancellationTokenSource.IsCancellationRequested == true)
                {
                    string exp = "Error while getting Versions of File " + destinationPath + "/" + fileNameWithextension
                        + " in all Retries";
                    WriteErrorLog(new Exception(exp), strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }

                // Real versions only. Example: 5 real versions and a setting of 2 save Version 5.0
                // and Version 4.0, then both loops stop.
                int totalVersions = 0;
                totalVersions = totalNoOfVersions - GetNumberOfDeletedVersions(listVersionsResponses, strProjectGuid, strJobGuid, sessionId);
                foreach (var versions in listVersionsResponses)
                {
                    // A requested count of zero, or no versions left, ends both loops before
                    // anything more is downloaded.
                    if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false || numberOfRecentVersions == 0 || totalVersions == 0)
                        break;
                    foreach (var version in versions.Versions)
                    {
                        if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false || numberOfRecentVersions == 0 || totalVersions == 0)
                            break;
                        if (version.IsDeleteMarker == false)
                        {
                            string fileName = fileNameWithextension;
                            GetFileName(ref fileName, totalVersions, strProjectGuid, strJobGuid, sessionId);

                            if (fileName[fileName.Length - 1] == '.')
                            {
                                fileName = fileName.Substring(0, fileName.Length - 1);
                                fileName += "_";
                            }
                            if (CheckFilter(cFilterInfo, version.LastModified, System.IO.Path.GetExtension(fileName), strProjectGuid, strJobGuid, sessionId) &&
                                DownloadFile(folderObject, s3Object, fileName, destinationPath, awss3Client, version.VersionId, version.Size, cFilterInfo,
                                strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                                return false;
                            // Both counters fall even when the filter rejected the version, so a
                            // rejected version still uses one of the recent slots.
                            totalVersions--;
                            numberOfRecentVersions--;
                        }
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
        /// It used to get number of delete markers.
        /// </summary>
        private int GetNumberOfDeletedVersions(List<Amazon.S3.Model.ListVersionsResponse> listVersionsResponses, string strProjectGuid, string strJobGuid, int sessionId)
        {
            // Counts delete markers across every fetched page. Callers subtract the count from the
            // total so that version numbers only count versions with content.
            int noOfVersions = 0;
            try
            {
                foreach (var versions in listVersionsResponses)
                {
                    foreach (var version in versions.Versions)
                    {
                        if (version.IsDeleteMarker == true)
                        {
                            noOfVersions++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return noOfVersions;

        }

        /// <summary>
        /// it used to get file name with invalid characters replaced along with version number of s3Object.
        /// </summary>
        private void GetFileName(ref string fileName, int version, string strProjectGuid, string strJobGuid, int sessionId)
        {
            try
            {
                Validator validator = new Validator();
                // Validator.Replace is given the character set *:?<>|" and "_" as the replacement.
                validator.Replace(ref fileName, "folder", "*:?<>|\"", "_");

                string strFileExtension = System.IO.Path.GetExtension(fileName);



                // The tag goes between the name and the extension. Example: report.pdf with
                // version 3 becomes report(Version 3.0).pdf, and a name without an extension just
                // gets the tag appended.
                string newFileName = string.Format("{0}(Version {1}.0)",
                        System.IO.Path.GetFileNameWithoutExtension(fileName), version);

                newFileName += strFileExtension;
                fileName = newFileName;
            }
            catch (Exception ex)
            {
                // On an exception the name is left as it was, so that version is saved under the
                // unnumbered name.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return;
        }

        /// <summary>
        /// it used to check whether filter(date or extension) which is given by user satisfies or not.
        /// </summary>
        private bool CheckFilter(IMigrationFilter cFilterInfo, DateTime fileModificationDate, string fileExtension, string strProjectGuid, string strJobGuid, int sessionId)
        {
            // A file passes unless the date filter or the file-type filter rejects it. An
            // exception while filtering is logged and the file counts as accepted.
            try
            {
                //check data modification filter
                if (cFilterInfo.GetDateModificationCheck())
                {
                    // The bounds are inclusive, so a file modified exactly at the start or end
                    // value passes.
                    if (fileModificationDate < cFilterInfo.GetStartDate() || fileModificationDate > cFilterInfo.GetEndDate())
                        return false;
                }

                //check file type filter
                if (cFilterInfo.GetFileTypeCheck())
                {
                    // A non-empty include list takes precedence, and the exclude list is then
                    // ignored. Entries are compared through Path.GetExtension and
                    // case-insensitively, so *.JPG and x.jpg both match .jpg. An entry without a
                    // dot yields an empty extension and matches only files that have none.
                    if (cFilterInfo.GetIncludeFileType() != "")
                    {
                        var includedFilesList = cFilterInfo.GetIncludeFileType().Split(',');
                        var includeFile = false;
                        foreach (var includedFile in includedFilesList)
                        {
                            if (System.IO.Path.GetExtension(includedFile).ToLower() == fileExtension.ToLower())
                                includeFile = true;
                        }
                        return includeFile;
                    }
                    // With no include list, a file passes unless its extension equals the
                    // extension of one of the excluded entries.
                    var excludedFilesList = cFilterInfo.GetExcludeFileType().Split(',');
                    foreach (var excludedFile in excludedFilesList)
                    {
                        if (System.IO.Path.GetExtension(excludedFile).ToLower() == fileExtension.ToLower())
                            return false;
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
        /// Downloads one object, or one version of it when versionId is not empty, to
        /// destinationPath\fileName. It records the outcome in the progress, current-processing,
        /// backup-log and summary files. Storage is checked first, zero-byte objects are written
        /// directly, and larger ones go through FinalFileDownload up to five times. It returns
        /// false only when storage is exhausted; failures and cancellations return true after being
        /// recorded.
        /// </summary>
        private bool DownloadFile(CS3Object folderObject, S3Object s3Object, string fileName, string destinationPath, Amazon.S3.AmazonS3Client
            awss3Client, string versionId, long fileSize, IMigrationFilter cFilterInfo, string strProjectId, string strJobId, int sessionId, string strBackupLogWriteOrNot,
            ILicenseValidator licenseValidator, ReadWriteXml.CSessionInfo cSessionInfo)
        {
            try
            {
               
                string downloadFilePath = "";
                Validator validator = new Validator();
                validator.ReplaceInvalidChar(ref fileName, "*:?<>|\\/\"");
                destinationPath = destinationPath.Trim();
                destinationPath = System.IO.Path.Combine(destinationPath, fileName);
              
                // downloadFilePath keeps the unprefixed path for the log records and folder
                // lookups, while destinationPath may gain a prefix for the file I/O.
                downloadFilePath = destinationPath;
                // On Windows, from 260 characters on, the file path is switched to extended-length
                // form unless it already has it. A folder path prefixed during folder creation is
                // left as it is.
                if (destinationPath.Length >= 260 && Path.DirectorySeparatorChar == '\\')
                {
                    if (destinationPath.Substring(0, 4) != @"\\?\")
                    {
                        if (destinationPath.Substring(0, 2) == @"\\")
                        {
                            if(!destinationPath.Contains(@"\\?\UNC\"))
                            {
                                string strTempDestinationPath = destinationPath.Substring(2);
                                strTempDestinationPath  = @"\\?\UNC\" + strTempDestinationPath;
                                destinationPath = strTempDestinationPath;
                            } 
                            
                        }
                        else
                        {
                            destinationPath = @"\\?\" + destinationPath;
                        }
                    }

                }
                ReadWriteXml.CReadWriteProgressStatus objReadWriteProgressStatus = new ReadWriteXml.CReadWriteProgressStatus();
                objReadWriteProgressStatus.WriteOrUpdateJobStatus("Processing File from " + folderObject.GetPath() + "/" + fileName + " to "
                    + destinationPath, strProjectId, strJobId);
                ReadWriteXml.CReadWriteCurrentProcessingDetails objCurrentProcessing = new ReadWriteXml.CReadWriteCurrentProcessingDetails();
                objCurrentProcessing.AddFileDetail(new ReadWriteXml.CurrentProcessedFileDetail()
                {
                    FileName = Path.GetFileName(destinationPath),
                    FilePath = destinationPath,
                    FileSize = fileSize.ToString(),
                    ProcessedSizeRead = "0",
                    ProcessedSizeWrite = "0"
                }, strProjectId, strJobId);
                ReadWriteXml.CFileDetail objFileDetails = new ReadWriteXml.CFileDetail();
                objFileDetails.SourceFileName = folderObject.GetPath() + Path.DirectorySeparatorChar + fileName;
                objFileDetails.DestinationFileName = destinationPath;
                objFileDetails.Status = "Processing";
                objFileDetails.ErrorDetail = "";
                objFileDetails.FileId = destinationPath;
                ReadWriteXml.CReadWriteBackupLog objBackupLog = new ReadWriteXml.CReadWriteBackupLog();
                // Dictionary.Add throws when two files map to the same destination path. The catch
                // at the end logs that, and the second file is skipped with true.
                if (strBackupLogWriteOrNot == "1")
                {
                    m_FilesDetails.Add(destinationPath, objFileDetails);
                }
                // Storage is checked against this file's size before any bytes are fetched, and
                // AddStorage charges it only after a successful download.
                if (licenseValidator.CheckStorageLeft(fileSize))
                {
                    // A zero-byte object needs no request, because Append mode creates the file if
                    // it is missing. It counts as a success without adding to the byte total or to
                    // license storage.
                    if (fileSize == 0)
                    {
                        using (System.IO.FileStream file = new System.IO.FileStream(destinationPath, System.IO.FileMode.Append))
                        {
                           
                        }
                        cSessionInfo.lTotalSuccessFileCount = cSessionInfo.lTotalSuccessFileCount + 1;
                        lSuccessFileCount++;
                        UpdateFileDetailAndFolderDetail(folderObject, fileName, downloadFilePath, "Completed", "1", "0",
                            strProjectId, strJobId, sessionId, null, strBackupLogWriteOrNot);
                        objCurrentProcessing.RemoveFileDetail(destinationPath, strProjectId, strJobId);
                        objCurrentProcessing.UpdateFolderDetail(new ReadWriteXml.CurrentProcessedFolderDetail()
                        {
                            FolderPath = Path.GetDirectoryName(destinationPath),
                            TotalFileCount = "1",
                            ProcessedFileCount = "1"
                        }, strProjectId, strJobId);
                        return true;
                    }

                    string strException = string.Empty;
                    int nGetAndCopyStreamRetryCount = 0;
                    
                    // Up to five attempts, each starting by resetting the current-processing
                    // counters to zero; success or cancellation ends the loop. Each
                    // FinalFileDownload attempt retries a range up to four times, so one range can
                    // be requested up to twenty times.
                    for (int i = 0; i < 5; i++)
                    {
                        objCurrentProcessing.UpdateFileDetail(destinationPath, "0", "0", strProjectId, strJobId, true);
                        strException = string.Empty;
                        
                        if (CheckCancellationAndPauseStatus(Path.GetDirectoryName(downloadFilePath), strProjectId, strJobId, sessionId) == false)
                            break;
                        strException = string.Empty;
                        if (FinalFileDownload(folderObject, s3Object, destinationPath, awss3Client, versionId, fileSize, cFilterInfo, ref strException, strProjectId, strJobId, sessionId))
                        {
                           
                            break;
                        }
                        else
                        {
                            
                            nGetAndCopyStreamRetryCount++;
                            WriteErrorLog(new Exception(string.Format("File \"{0}\" Failed to Download FinalFileDownload() with retry {1}", destinationPath,i+1)), strProjectId, strJobId, sessionId.ToString());
                        }
                    }

                    // All five attempts failed. The file is recorded as Failed with the last error
                    // text, and cSessionInfo.lTotalFileCount and lFailedFileCount grow by one. If
                    // cancellation arrived meanwhile, it is recorded as Aborted by User and not
                    // counted as a failure.
                    if (nGetAndCopyStreamRetryCount >= 5)
                    {
                        objCurrentProcessing.RemoveFileDetail(destinationPath, strProjectId, strJobId);
                        objCurrentProcessing.UpdateFolderDetail(new ReadWriteXml.CurrentProcessedFolderDetail()
                        {
                            FolderPath = Path.GetDirectoryName(destinationPath),
                            TotalFileCount = "1",
                            ProcessedFileCount = "1"
                        }, strProjectId, strJobId);
                        if (m_cancellationTokenSource.IsCancellationRequested == false)
                        {
                            cSessionInfo.lTotalFileCount = cSessionInfo.lTotalFileCount + 1;
                            lFailedFileCount++;
                            UpdateFileDetailAndFolderDetail(folderObject, fileName, downloadFilePath, "Failed", "0", "1"
                           , strProjectId, strJobId, sessionId, strException, strBackupLogWriteOrNot);
                        }
                        else
                        {
                            UpdateFileDetailAndFolderDetail(folderObject, fileName, downloadFilePath, "Aborted by User", "0", "0"
                            , strProjectId, strJobId, sessionId, null, strBackupLogWriteOrNot);
                        }

                    }
                    else
                    {
                        objCurrentProcessing.RemoveFileDetail(destinationPath, strProjectId, strJobId);
                        objCurrentProcessing.UpdateFolderDetail(new ReadWriteXml.CurrentProcessedFolderDetail()
                        {
                            FolderPath = Path.GetDirectoryName(destinationPath),
                            TotalFileCount = "1",
                            ProcessedFileCount = "1"
                        }, strProjectId, strJobId);
                        // Fewer than five failures means that an attempt succeeded or that the
                        // loop stopped on cancellation.
                        if (m_cancellationTokenSource.IsCancellationRequested == false)
                        {
                            lTotalBackpSize += fileSize;
                            cSessionInfo.lTotalSuccessFileCount = cSessionInfo.lTotalSuccessFileCount + 1;
                            lSuccessFileCount++;
                            UpdateFileDetailAndFolderDetail(folderObject, fileName, downloadFilePath, "Success", "1", "0"
                            , strProjectId, strJobId, sessionId, null, strBackupLogWriteOrNot);
                            licenseValidator.AddStorage(fileSize);
                        }
                        else
                        {
                            // After cancellation the file counts as backed up only if it still
                            // exists. FinalFileDownload deletes its output when it gives up or
                            // when cancellation stops it short.
                            objCurrentProcessing.RemoveFileDetail(destinationPath, strProjectId, strJobId);
                            if (System.IO.File.Exists(destinationPath))
                            {
                                lTotalBackpSize += fileSize;
                                cSessionInfo.lTotalSuccessFileCount = cSessionInfo.lTotalSuccessFileCount + 1;
                                lSuccessFileCount++;
                                UpdateFileDetailAndFolderDetail(folderObject, fileName, downloadFilePath, "Success", "1", "0"
                                , strProjectId, strJobId, sessionId, null, strBackupLogWriteOrNot);
                                licenseValidator.AddStorage(fileSize);
                            }
                            else
                            {
                                UpdateFileDetailAndFolderDetail(folderObject, fileName, downloadFilePath, "Aborted by User", "0", "0"
                                , strProjectId, strJobId, sessionId, null, strBackupLogWriteOrNot);
                            }
                               
                        }
                    }
                }
                else
                {
                    // Storage is exhausted. The engine message becomes the error StartBackup
                    // reports, the folder summary shows License Limit Exceeded, and false stops
                    // the whole run.
                    m_strErrMsg = "License Limit Exceeded"; 
                    ReadWriteXml.CReadWriteBackupSummary objReadBackupSummary = new ReadWriteXml.CReadWriteBackupSummary();
                    objReadBackupSummary.UpdateFolderStatus(Path.GetDirectoryName(downloadFilePath), strProjectId, strJobId, sessionId.ToString(), "License Limit Exceeded", DateTime.Now.ToString());
                    WriteErrorLog(new Exception("License Limit Exceeded") , strProjectId, strJobId, sessionId.ToString());
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including a duplicate destination key, are logged, and the file is
                // recorded neither as a success nor as a failure.
                WriteErrorLog(ex,  strProjectId,  strJobId,  sessionId.ToString());
            }
            return true;

        }

        /// <summary>
        /// Writes the object, or one of its versions, into destinationPath using ranged GET
        /// requests. Objects under 52428800 bytes take one range, and larger ones take consecutive
        /// ranges of that size, each retried separately. Exhausted retries or an exception delete
        /// the file and return false, with rstrErrMsg describing the reason. How cancellation ends
        /// is noted at each branch below.
        /// </summary>
        private bool FinalFileDownload(CS3Object folderObject, S3Object s3Object, string destinationPath, Amazon.S3.AmazonS3Client
            awss3Client, string versionId, long fileSize, IMigrationFilter cFilterInfo, ref string rstrErrMsg, string strProjectId, string strJobId, int sessionId)
        {
            try
            {
              
                // Range size for large objects. ByteRange bounds are inclusive, so each full range
                // spans this many bytes plus one.
                long maxByteRange = 52428800;
                int sleepTimeInMilliseconds = 5000;
                // Single-range path, in which the inclusive range 0..fileSize covers the whole
                // object.
                if (fileSize < maxByteRange)
                {
                    int retryCount = 0;
                    bool bRetry = false;
                    string errMsg = "";
                    // Append mode opens the file at its end, and that position is remembered. Each
                    // retry rewinds to it, so a partly written attempt is overwritten rather than
                    // followed by a second copy.
                    using (System.IO.FileStream fileStream = new System.IO.FileStream(destinationPath, System.IO.FileMode.Append))
                    {
                        long position = fileStream.Position;

                        // retryCount starts at 0 and the loop repeats while it is at most 3, so up
                        // to four requests run. The waits after failures are 5, 10, 20 and 40
                        // seconds.
                        do
                        {
                            if (CheckCancellationAndPauseStatus(Path.GetDirectoryName(destinationPath), strProjectId, strJobId, sessionId) == false)
                                break;
                            fileStream.Position = position;
                            if (GetAndCopyStream(folderObject, s3Object, 0, fileSize, versionId, awss3Client, ref errMsg, strProjectId,
                                fileStream, strJobId, sessionId.ToString(), cFilterInfo, fileStream.Position, destinationPath) == false)
                            {
                                // With no network, the job state shows NoInternet and the thread
                                // checks every second until a network is up or the job is
                                // cancelled. The failed request still counts as one retry.
                                if (errMsg == "No Internet")
                                {
                                    WriteErrorLog(new Exception("No Internet"), strProjectId, strJobId, sessionId.ToString());
                                    
                                    ReadWriteXml.CReadWriteJobStatus objReadWriteJobStatus = new ReadWriteXml.CReadWriteJobStatus();
                                    objReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectId, strJobId);
                                    while (m_cancellationTokenSource.IsCancellationRequested == false)
                                    {
                                        System.Threading.Thread.Sleep(1000);
                                        if(System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                                        {
                                            break;
                                        }
                                    }

                                    WriteErrorLog(new Exception("Internet Avialble"), strProjectId, strJobId, sessionId.ToString());
                                    objReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectId, strJobId);
                                }
                                WriteErrorLog(new Exception("Error While Getting Stream or Copying Stream " +
                             " to File " + destinationPath + " from 0 to" + string.Format(" {0}", fileSize) +
                             string.Format(" and Retry count {0}", retryCount))
                            , strProjectId, strJobId, sessionId.ToString());
                                retryCount++;
                                bRetry = true;
                                System.Threading.Thread.Sleep(sleepTimeInMilliseconds);
                                sleepTimeInMilliseconds *= 2;
                            }
                            else
                            {
                                bRetry = false;
                                break;
                            }
                        } while ((retryCount <= 3) & bRetry == true);
                    }
                    // Exhausted retries or a pending cancellation delete the file and return false
                    // with a message naming the range and file.
                    if (retryCount >= 4 || m_cancellationTokenSource.IsCancellationRequested == true)
                    {
                        rstrErrMsg = "Error While Getting Stream or Copying Stream " +
                         string.Format(" in All Retries from 0 to {0} And File {1}", fileSize,destinationPath);
                        if (System.IO.File.Exists(destinationPath) == true)
                        {
                            System.IO.File.Delete(destinationPath);
                        }
                        return false;
                    }
                }
                else
                {

                    // Chunked path. Example with fileSize 120000000: the ranges are 0..52428800
                    // and then 52428801..104857600. The remaining 15142400 bytes are less than a
                    // range, so the last range is 104857601..120000000, and end == fileSize ends
                    // the loop.
                    long start = 0;
                    long end = maxByteRange;

                    int retryCount = 0;
                    bool bRetry = false;
                    using (System.IO.FileStream fileStreamTemp = new System.IO.FileStream(destinationPath, System.IO.FileMode.Append))
                    {
                        do
                        {
                            if (CheckCancellationAndPauseStatus(Path.GetDirectoryName(destinationPath), strProjectId, strJobId, sessionId) == false)
                                break;

                            // Each range gets its own four attempts. sleepTimeInMilliseconds is
                            // declared once per call, so the wait keeps doubling across ranges.
                            retryCount = 0;
                            bRetry = false;
                            // The offset where this range starts in the file; rewinding to it on a
                            // retry overwrites a partly written range.
                            long position = fileStreamTemp.Position;
                            do
                            {
                                if (CheckCancellationAndPauseStatus(Path.GetDirectoryName(destinationPath), strProjectId, strJobId, sessionId) == false)
                                    break;
                                string strGetAndCopyStreamErrMsg = "";
                                fileStreamTemp.Position = position;
                                if (GetAndCopyStream(folderObject, s3Object, start, end, versionId, awss3Client, ref strGetAndCopyStreamErrMsg, strProjectId,
                                    fileStreamTemp, strJobId, sessionId.ToString(), cFilterInfo, fileStreamTemp.Position, destinationPath) == false)
                                {
                                    if (strGetAndCopyStreamErrMsg == "No Internet")
                                    {
                                        WriteErrorLog(new Exception("No Internet"), strProjectId, strJobId, sessionId.ToString());

                                        ReadWriteXml.CReadWriteJobStatus objReadWriteJobStatus = new ReadWriteXml.CReadWriteJobStatus();
                                        objReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectId, strJobId);
                                        while (m_cancellationTokenSource.IsCancellationRequested == false)
                                        {
                                            System.Threading.Thread.Sleep(1000);
                                            if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                                            {
                                                break;
                                            }
                                        }

                                        WriteErrorLog(new Exception("Internet Avialble"), strProjectId, strJobId, sessionId.ToString());
                                        objReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectId, strJobId);
                                    }
                                    WriteErrorLog(new Exception("Error While Getting Stream or Copying " +
                                string.Format("Stream  to File {0} from {1} to {2} and", destinationPath, start, end) +
                                string.Format("Retry count {0}", retryCount)),
                               strProjectId, strJobId, sessionId.ToString());
                                    bRetry = true;
                                    retryCount++;
                                    System.Threading.Thread.Sleep(sleepTimeInMilliseconds);
                                    sleepTimeInMilliseconds *= 2;
                                }
                                else
                                {
                                    // After each copied range, the current-processing record gets
                                    // the range length, end - start + 1, as both read and written
                                    // bytes.
                                    ReadWriteXml.CReadWriteCurrentProcessingDetails objCurrentProcessing = new ReadWriteXml.CReadWriteCurrentProcessingDetails();
                                    objCurrentProcessing.UpdateFileDetail(destinationPath, (end - start + 1).ToString(), (end - start + 1).ToString(), strProjectId, strJobId, false);
                                    bRetry = false;
                                }
                            } while ((retryCount <= 3) & bRetry == true);
                            // A range that failed four times, or a cancellation, ends the chunk
                            // loop with an error message for the caller.
                            if (retryCount >= 4  || m_cancellationTokenSource.IsCancellationRequested == true)
                            {
                                rstrErrMsg = "Error While Getting Stream or Copying Stream " +
                             string.Format(" in All Retries from {0} to {1} And File {2}", start, end,destinationPath);
                                break;
                            }

                            // The last range ended exactly at fileSize, so the whole object has
                            // been requested.
                            if (end == fileSize)
                                break;
                            start = end + 1;
                            if ((fileSize - end) < maxByteRange)
                                end = end + (fileSize - end);
                            else
                                end = end + maxByteRange;


                        } while (end <= fileSize);
                    }
                    // The file is deleted and false returned on exhausted retries, or on
                    // cancellation before end reached fileSize. When end already equals fileSize,
                    // the method goes on to return true.
                    if ((m_cancellationTokenSource.IsCancellationRequested == true && end != fileSize) || retryCount >= 4)
                    {
                        if (System.IO.File.Exists(destinationPath) == true)
                        {
                            System.IO.File.Delete(destinationPath);
                        }
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception deletes the partial file, builds rstrErrMsg from the exception and
                // each inner exception, logs it and returns false.
                if (System.IO.File.Exists(destinationPath) == true)
                {
                    System.IO.File.Delete(destinationPath);
                }
                rstrErrMsg = ex.Message;
                Exception innerException = ex;
                while (innerException.InnerException != null)
                {
                    rstrErrMsg += "  " + innerException.InnerException.Message;
                    innerException = innerException.InnerException;
                }
                WriteErrorLog(ex, strProjectId, strJobId, sessionId.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Records one file's outcome. When logging is on it replaces the file's backup-log entry,
        /// and it passes the file's counts and error to the summary row of the folder containing
        /// destinationPath. Counts are strings: "1" and "0" for a success, "0" and "1" for a
        /// failure, and "0" and "0" for an abort.
        /// </summary>
        private void UpdateFileDetailAndFolderDetail(CS3Object folderObject, string fileName, string destinationPath, string fileStatus, string successFileCount, string failFileCount
   , string strProjectGuid, string strJobGuid, int sessionID, string errorDetail, string strBackupLogWriteOrNot)
        {
            try
            {
                ReadWriteXml.CReadWriteBackupLog objReadWriteBackupLog = new ReadWriteXml.CReadWriteBackupLog();
                ReadWriteXml.CFileDetail objFileDetail = new ReadWriteXml.CFileDetail();
                objFileDetail.SourceFileName = folderObject.GetPath() + Path.DirectorySeparatorChar + fileName;
                objFileDetail.DestinationFileName = destinationPath;
                objFileDetail.Status = fileStatus;
                objFileDetail.ErrorDetail = errorDetail;
                objFileDetail.FileId = destinationPath;
                if (strBackupLogWriteOrNot == "1")
                {
                    // The indexer overwrites the Processing entry that DownloadFile added under
                    // the same key. At exactly 5000 entries the buffer is written out and cleared,
                    // which keeps memory bounded on large folders.
                    m_FilesDetails[destinationPath] = objFileDetail;
                    if (m_FilesDetails.Count == 5000)
                    {
                        objReadWriteBackupLog.WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionID.ToString());
                        m_FilesDetails.Clear();
                    }
                }
                ReadWriteXml.CErrorDetail objErrorDetail = new ReadWriteXml.CErrorDetail();
                // An error record is built only when an error text is given; null tells the
                // summary there is no error for this file.
                if (errorDetail != null)
                {
                    objErrorDetail.FileName = Path.GetFileName(objFileDetail.SourceFileName);
                    objErrorDetail.ErrorInfo = objFileDetail.ErrorDetail;
                }
                else
                    objErrorDetail = null;

                ReadWriteXml.CReadWriteBackupSummary objReadWriteBackupSummary = new ReadWriteXml.CReadWriteBackupSummary();
                // The folder row is found through the parent directory of the file path, and the
                // running byte total of the current folder pass is passed along.
                objReadWriteBackupSummary.UpdateFolderDetail(successFileCount, failFileCount, objErrorDetail,
                    Path.GetDirectoryName(destinationPath), strProjectGuid, strJobGuid, sessionID.ToString(), lTotalBackpSize.ToString());
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionID.ToString());
            }
        }
        /// <summary>
        /// Called between units of work. It returns false only when cancellation is requested, and
        /// then also sets the engine message. While paused it marks the folder and session Paused
        /// and blocks in two-second sleeps until resume or cancel. It then marks them Running and
        /// Processing again. A cancel during a pause ends the wait but still returns true, so the
        /// next check returns false.
        /// </summary>
        private bool CheckCancellationAndPauseStatus(string strDestinationPath, string strProjectGuid, string strJobGuid, int sessionId)
        {
            try
            {
                if (m_cancellationTokenSource.IsCancellationRequested == true)
                {
                    m_strErrMsg = "Aborted By User";
                    return false;
                }
                if (m_bIsPaused == true)
                {
                    ReadWriteXml.CReadWriteBackupSummary objReadWriteBackupSummary = new ReadWriteXml.CReadWriteBackupSummary();
                    objReadWriteBackupSummary.UpdateFolderStatus(strDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Paused", "");
                    ReadWriteXml.CReadWriteJobHistory objJobHistoryRead = new ReadWriteXml.CReadWriteJobHistory();
                    objJobHistoryRead.UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Paused");
                    while (m_bIsPaused == true && m_cancellationTokenSource.IsCancellationRequested == false)
                    {
                        System.Threading.Thread.Sleep(2000);
                    }
                    if (m_cancellationTokenSource.IsCancellationRequested == false)
                    {
                        objJobHistoryRead.UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Running");
                        objReadWriteBackupSummary.UpdateFolderStatus(strDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Processing", "");
                    }

                } 
            }
            catch (Exception ex)
            {
                // A failure while writing the pause records is logged, and work continues.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;

        }
        /// <summary>
        /// Logs an exception through CLogger. The message is the text of every exception in the
        /// inner chain concatenated, followed by the outermost stack trace, and the caller-info
        /// attributes fill in the calling file, member and line.
        /// </summary>
        private void WriteErrorLog(Exception exception, string strProjectGuid, string strJobGuid, string strSessionId, 
             [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            try
            {
                string strErrMessage = exception.Message;
                Exception originalException = exception;
                while (exception.InnerException != null)
                {
                    strErrMessage = strErrMessage + exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                strErrMessage = strErrMessage + "StackTrace" + originalException.StackTrace;
                
                // Serialised because the listing task, the timer callbacks and the downloading
                // thread all log through here.
                lock (lockErrorLogFile)
                {
                    CLogger.GetInstance().WriteErrorLog(strErrMessage, strProjectGuid, strJobGuid, strSessionId, file, member, line);
                }
                
            }
            catch (Exception ex)
            {
                // If logging itself throws, the failure is written to the trace output instead.
                System.Diagnostics.Trace.WriteLine(ex);
               
            }
        }


        /*
 * Lists one page of the selected folderObject:
 * the files of the page are queued for download and the sub folders are pushed on the stack
 */
        private bool GetFilesAndSubFoldersOfFOlder(Amazon.S3.Model.ListObjectsV2Request objListObjectsV2Request,
            string strBucketName, Amazon.S3.AmazonS3Client amazonS3Client, ref string strContinuationToken, CS3Object folderObject
            , Stack<CS3Object> stack, ref string strErrMsg)
        {
            try
            {
                // Blocks on the async call. With the "/" delimiter, the response holds the objects
                // directly under the prefix and one common prefix per sub-folder, for a single
                // page.
                var objListObjectsV2Response = amazonS3Client.ListObjectsV2Async(objListObjectsV2Request).Result;
                List<Amazon.S3.Model.S3Object> files = new List<Amazon.S3.Model.S3Object>();
                foreach (Amazon.S3.Model.S3Object currentObject in objListObjectsV2Response.S3Objects)
                {
                    // Keys ending in '/' are folder placeholder objects with no file content, so
                    // they are not queued for download.
                    if (currentObject.Key[currentObject.Key.Length - 1] != '/')
                    {
                        files.Add(currentObject);
                    }
                }
                lock (lockQueue)
                {

                    // The page's list is enqueued even when it is empty, and that ends the
                    // consumer's wait for the first page.
                    queueS3Objects.Enqueue(files);
                }
                // Each common prefix becomes a folder object whose name and path are the full key,
                // such as 2020/trip/. It inherits the parent's check state, so the recursion keeps
                // the same mode.
                foreach (string key in objListObjectsV2Response.CommonPrefixes)
                {
                    CS3Object folderObjectTemp = new CS3Object();
                    folderObjectTemp.SetId(strBucketName + "/" + key);
                    folderObjectTemp.SetName(key);
                    folderObjectTemp.SetPath(key);
                    folderObjectTemp.SetSize(0);
                    folderObjectTemp.SetTypeString("Folder");
                    folderObjectTemp.SetBucketName(strBucketName);
                    folderObjectTemp.SetCheckState(folderObject.GetCheckState());
                    stack.Push(folderObjectTemp);
                }

                // NextContinuationToken is null on the last page, which ends the caller's paging
                // loop.
                strContinuationToken = objListObjectsV2Response.NextContinuationToken;
            }
            catch (Exception ex)
            {
                // The token is left unchanged on failure, so the caller repeats the same page. The
                // error text joins the messages of the exception chain and ends with the outermost
                // stack trace.
                strErrMsg = ex.Message;
                Exception currentException = ex;
                while (ex.InnerException != null)
                {
                    strErrMsg = strErrMsg + " " + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMsg = strErrMsg + " " + currentException.StackTrace;
                return false;
            }
            return true;
        }


        /// <summary>
        /// Downloads one listing page, passing each object to DownloadVersion after a pause and
        /// cancel check. It returns false only when a download hit the license limit. Cancellation
        /// stops the page with true, and an exception is logged and also returns true.
        /// </summary>
        private bool EnumrateAndDownloadFile(List<Amazon.S3.Model.S3Object> s3Objects, CS3Object folderObject, string destinationPath, IMigrationFilter cFilterInfo, Amazon.S3.AmazonS3Client amazonS3Client, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator
            , ReadWriteXml.CSessionInfo cSessionInfo)
        {
            try
            {
                foreach (Amazon.S3.Model.S3Object s3Object in s3Objects)
                {
                    if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                        break;
                    if (DownloadVersion(folderObject, s3Object, destinationPath, cFilterInfo, amazonS3Client, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                        return false;
                }
            }
            catch (Exception exp)
            {
                WriteErrorLog(exp, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }


        /// <summary>
        /// Fetches every version and delete marker of one key, page by page, into
        /// listVersionsResponses, and returns their count through totalVersions. Paging follows the
        /// next key and version-id markers until the response is no longer truncated.
        /// </summary>
        private bool GetVersionsOfFile(List<Amazon.S3.Model.ListVersionsResponse> listVersionsResponses, CS3Object folderObject, S3Object s3Object
           , Amazon.S3.AmazonS3Client amazonS3Client, ref int totalVersions, string strProjectGuid, string strJobGuid, int sessionId,ref string strErrMsg)
        {

            try
            {
                ListVersionsRequest listVersions = new ListVersionsRequest() { BucketName = folderObject.GetBucketName(), Prefix = s3Object.Key, Delimiter = "/" };
                ListVersionsResponse response = null;
                totalVersions = 0;
                do
                {
                    response = amazonS3Client.ListVersionsAsync(listVersions).Result;
                    // The prefix is the key itself, so other keys that merely begin with it, as
                    // a.txt.bak does for a.txt, are listed too and must be removed.
                    response.Versions.RemoveAll(version => version.Key != s3Object.Key);
                    totalVersions += response.Versions.Count;
                    listVersionsResponses.Add(response);
                    listVersions.KeyMarker = response.NextKeyMarker;
                    listVersions.VersionIdMarker = response.NextVersionIdMarker;

                }
                while (response.IsTruncated);
            }
            catch (Exception ex)
            {
                // A lost network is reported as "No Internet" so the caller waits and retries.
                // Other errors are logged and also return false, and pages added before the error
                // stay in the list.
                if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    strErrMsg= "No Internet";
                    return false;
                }
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fetches the inclusive byte range startOffset..endOffset of the object, or of one version
        /// when versionId is not empty, and copies it into fileStream at filePosition. Only status
        /// 200 or 206 is accepted. The copy gets the timeout setting in minutes. A timeout, a
        /// cancellation, a missing stream or any error returns false, with strErrMsg set to "No
        /// Internet" when no network is available.
        /// </summary>
        private bool GetAndCopyStream(CS3Object folderObject, S3Object s3Object, long startOffset, long endOffset, string versionId
            , Amazon.S3.AmazonS3Client amazonS3Client, ref string strErrMsg, string strProjectGuid, System.IO.FileStream fileStream, string strJobGuid, string sessionId, IMigrationFilter cFilterInfo, long filePosition, string destinationPath)
        {
            try
            {
                Amazon.S3.Model.GetObjectRequest objGetObjectRequest = new Amazon.S3.Model.GetObjectRequest();
                objGetObjectRequest.BucketName = folderObject.GetBucketName();
                objGetObjectRequest.Key = s3Object.Key;
                bool bRetry = false;
              
                int retryCount = 0;
                
                objGetObjectRequest.ByteRange = new Amazon.S3.Model.ByteRange(startOffset, endOffset);
                if (versionId != "")
                {
                    objGetObjectRequest.VersionId = versionId;
                }

                // The request observes the shared token, so a stop request cancels an in-flight
                // GET. That surfaces as an exception, which the outer catch turns into false.
                using (Amazon.S3.Model.GetObjectResponse objGetObjectResponse = amazonS3Client.GetObjectAsync(objGetObjectRequest,m_cancellationTokenSource.Token).Result)
                {
                    if (objGetObjectResponse.HttpStatusCode == System.Net.HttpStatusCode.PartialContent
                          || objGetObjectResponse.HttpStatusCode == System.Net.HttpStatusCode.OK)
                    {
                        using (System.IO.Stream stream = objGetObjectResponse.ResponseStream)
                        {
                            if (stream != null)
                            {
                               
                                // The body runs once per call; the callers make retries with a
                                // fresh request and a rewound file position.
                                do
                                {
                                    if (CheckCancellationAndPauseStatus(Path.GetDirectoryName(destinationPath), strProjectGuid, strJobGuid, Convert.ToInt32(sessionId)) == false)
                                        break;
                                    fileStream.Position = filePosition;
                                    
                                    // The setting is in minutes. A value of 5 gives 5 * 60 * 1000
                                    // = 300000 ms for both the read timeout and the wait below.
                                    if (stream.CanTimeout == true)
                                        stream.ReadTimeout = Convert.ToInt32(cFilterInfo.GetTimeOut()) * 60 * 1000;
                                    var task = stream.CopyToAsync(fileStream);
                                    // Wait throws OperationCanceledException once the job is
                                    // cancelled, and the outer catch turns that into false.
                                    task.Wait(Convert.ToInt32(cFilterInfo.GetTimeOut()) * 60 * 1000, m_cancellationTokenSource.Token);
                                    // A copy that did not finish within the timeout, while no
                                    // cancellation is pending, counts as one failed attempt.
                                    if (task.Status!= TaskStatus.RanToCompletion  && m_cancellationTokenSource.IsCancellationRequested==false)
                                    {
                                        WriteErrorLog(new Exception("Error While Copying Content to File" + 
              string.Format(" from {0} to {1} and", startOffset, endOffset) + 
              string.Format("Retry count {0}", retryCount)), strProjectGuid, strJobGuid, sessionId);
                                        // The unfinished copy is stopped and awaited; the caller
                                        // retries with a new request.
                                        stream.Dispose();
                                        try
                                        {
                                            task.Wait();
                                        }
                                        catch (AggregateException)
                                        {
                                        }
                                        if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                                        {
                                            strErrMsg = "No Internet";
                                            return false;
                                        }
                                        return false;
                                    }
                                    else
                                    {
                                        bRetry = false;
                                    }
                                   
                                    
                                } while (retryCount <= 3 & bRetry == true);
                                // A pending cancellation turns even a finished copy into false, so
                                // the caller's retry loop stops.
                                if (retryCount >= 4 || m_cancellationTokenSource.IsCancellationRequested==true)
                                {

                                    WriteErrorLog(new Exception(string.Format("Error While Copying Content to File from {0} to {1} in", startOffset, endOffset) +
                                    "All Retries"), strProjectGuid, strJobGuid, sessionId);
                                    return false;
                                }

                            }
                            else
                            {
                                
                                WriteErrorLog(new Exception(" Error while getting stream for Object " + destinationPath + " to copy in local file"), strProjectGuid, strJobGuid, sessionId);
                                return false;
                            }
                        }
                    }
                    else
                    {

                        WriteErrorLog(new Exception(" Response Received for Object " + destinationPath + " with status code" +
                            string.Format(" {0}", objGetObjectResponse.HttpStatusCode)), strProjectGuid, strJobGuid, sessionId);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are classified by network availability. Without a network the result is
                // "No Internet", so the caller waits for the connection; otherwise the error is
                // logged.
                if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    strErrMsg = "No Internet";
                    return false;
                }
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Finds a free name for a file that blocks a directory of the same name by appending _1,
        /// _2 and so on. The name is the text after the last '/', or the whole path when there is
        /// none. Path.Combine returns a rooted second argument unchanged, so a full Windows path
        /// still gives a sibling path. Example: C:\B\photos, with photos_1 taken, gives
        /// C:\B\photos_2.
        /// </summary>
        private string GetRenamedFileName(int sessionId, string strProjectGuid, string strJobGuid, string strDestinationPath)
        {
            int nDuplicateFileCount = 1;
            string strRenameFileName = "";
            try
            {
                string fileName = strDestinationPath.Substring(strDestinationPath.LastIndexOf('/') + 1);
                string path = System.IO.Path.GetDirectoryName(strDestinationPath);
                string newFileName = fileName + "_" + (nDuplicateFileCount++).ToString();
                while (System.IO.File.Exists(System.IO.Path.Combine(path, newFileName)))
                    newFileName = fileName + "_" + (nDuplicateFileCount++).ToString();
                strRenameFileName = System.IO.Path.Combine(path, newFileName);
            }
            catch (Exception ex)
            {
                // On an exception the empty string is returned.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return strRenameFileName;
        }

        /// <summary>
        /// Producer run on a thread-pool task. It pages through ListObjectsV2 for one prefix, and
        /// each page goes through GetFilesAndSubFoldersOfFOlder, which fills queueS3Objects and the
        /// sub-folder stack. Failed pages are retried with growing waits. If the first page never
        /// succeeds the folder is marked Failed; if a later page fails, listing stops as
        /// PartiallyComplete.
        /// </summary>
        public void GetFilesAndFolders(string strBucketName, string prefix, Amazon.S3.AmazonS3Client amazonS3Client, string strProjectGuid, string strJobGuid, int sessionId, CS3Object folderObject, Stack<CS3Object> stack, string destinationPath)
        {
            try
            {
                bool bRetry = false;
                // retryCount starts at 1 and the inner loop stops once it reaches 5, so four
                // failures end the retries. The counter and the sleep time are declared once for
                // the whole listing, so failures and waits accumulate across pages.
                int retryCount = 1;
                string strContinuationToken = null;
                int pageCount = 0;
                int sleepTimeInMilliseconds = 5000;
                Amazon.S3.Model.ListObjectsV2Request objListObjectsV2Request = new Amazon.S3.Model.ListObjectsV2Request()
                {
                    BucketName = strBucketName,
                    Prefix = prefix,
                    Delimiter = "/"
                };
                do
                {
                    if (m_cancellationTokenSource.IsCancellationRequested)
                        break;
                    // One page per pass. Success with a token moves the request to the next page
                    // and leaves the inner loop. Success without a token ends both loops, because
                    // the token stays null.
                    do
                    {
                        if (m_cancellationTokenSource.IsCancellationRequested)
                            break;
                        string strErrMsg = "";
                        if (GetFilesAndSubFoldersOfFOlder(objListObjectsV2Request, strBucketName, amazonS3Client, ref strContinuationToken, folderObject, stack, ref strErrMsg) == false)
                        {
                            // Without a network, the job state shows NoInternet and the task polls
                            // each second until a network is back or the job is cancelled. The
                            // failed attempt is then logged and retried.
                            if(!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                            {
                                WriteErrorLog(new Exception("No Internet "), strProjectGuid, strJobGuid, sessionId.ToString());
                                ReadWriteXml.CReadWriteJobStatus objReadWriteJobStatus = new ReadWriteXml.CReadWriteJobStatus();
                                objReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                                while (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() && m_cancellationTokenSource.IsCancellationRequested == false)
                                {
                                    System.Threading.Thread.Sleep(1000);
                                }
                                objReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                                WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                            }
                            WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder "
                                + destinationPath + string.Format("And Error is {0} And Retry Count {1}", strErrMsg, retryCount) +
                                string.Format("And  till Page Count {0}", pageCount))
                             , strProjectGuid, strJobGuid, sessionId.ToString());
                            retryCount++;
                            bRetry = true;
                            // The wait doubles after each failure: 5, 10, 20 and then 40 seconds.
                            System.Threading.Thread.Sleep(sleepTimeInMilliseconds);
                            sleepTimeInMilliseconds *= 2;
                        }
                        else
                        {
                            if (strContinuationToken == null)
                                break;
                            objListObjectsV2Request.ContinuationToken = strContinuationToken;
                            bRetry = false;
                        }

                    } while (bRetry == true && retryCount < 5);
                    // The first page was never listed. The folder's summary row is marked Failed
                    // and m_taskStatus becomes Failed, which ends the consumer's wait so it
                    // returns without downloading.
                    if (retryCount >= 5 && pageCount == 0)
                    {
                        WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder "
                            + destinationPath + " In All Retries" + string.Format(" till Page Count {0}", pageCount)),
                         strProjectGuid, strJobGuid, sessionId.ToString());
                        ReadWriteXml.CReadWriteBackupSummary objReadWriteBackupSummary = new ReadWriteXml.CReadWriteBackupSummary();
                        objReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                        lock (lockTaskStatus)
                        {
                            m_taskStatus = EnumTaskStatus.Failed;
                        }
                    }
                    else if (retryCount >= 5)
                    {
                        strContinuationToken = null;
                        WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder " + destinationPath +
                            " In All Retries" + string.Format(" till Page Count {0}", pageCount)),
                         strProjectGuid, strJobGuid, sessionId.ToString());
                        lock (lockTaskStatus)
                        {
                            m_taskStatus = EnumTaskStatus.PartiallyComplete;
                        }
                    }
                    pageCount++;
                }
                while (strContinuationToken != null);
            }
            catch (Exception ex)
            {

                // An unexpected exception is logged and ends the task, and the consumer's drain
                // loop ends once the queue is empty.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return;
        }
        /// <summary>
        /// Starts the pause and resume poll. A due time of 0 runs Tracker at once, and it then runs
        /// every 2000 ms on a thread-pool thread. The field keeps the timer referenced while the
        /// backup runs.
        /// </summary>
        private void CreateTimer(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                m_timerToTrackPauseAndResume = new System.Threading.Timer((object obj) =>
                {
                    Tracker(strProjectGuid, strJobGuid, strSessionId);
                }, null, 0, 2000);//start constantly checking every two seconds, if pause requested or not.
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
            return;
        }
        /// <summary>
        /// Stop poll. When the stored job state is Stoping it cancels the shared token and writes
        /// Ready back, so later ticks no longer find the stop request.
        /// </summary>
        private void KillJob(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                ReadWriteXml.CReadWriteJobStatus objJobStatusRead = new ReadWriteXml.CReadWriteJobStatus();
                EnumJobState objJobState = objJobStatusRead.ReadJobStatus(strProjectGuid, strJobGuid);
                if (objJobState == EnumJobState.Stoping)
                {
                    m_cancellationTokenSource.Cancel();
                    objJobStatusRead.WriteOrUpdateJobStatus(EnumJobState.Ready, strProjectGuid, strJobGuid);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);

            }
            return;
        }
        /// <summary>
        /// Same schedule as CreateTimer but for KillJob: the first check runs at once, then every
        /// 2000 ms.
        /// </summary>
        private void CreateTimerTOKillProcess(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                m_timerToKillProcess = new System.Threading.Timer((object obj) =>
                {
                    KillJob(strProjectGuid, strJobGuid, strSessionId);
                }, null, 0, 2000);//start constantly checking every two seconds, if stop requested or not.
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
            return;
        }
        /// <summary>
        /// Pause and resume poll. Paused in the stored job state sets the flag
        /// CheckCancellationAndPauseStatus waits on. Resuming clears the flag and writes Running,
        /// so the resume is acted on once; other states leave the flag as it is.
        /// </summary>
        private void Tracker(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                ReadWriteXml.CReadWriteJobStatus objJobStatusRead = new ReadWriteXml.CReadWriteJobStatus();
                EnumJobState objJobState = objJobStatusRead.ReadJobStatus(strProjectGuid, strJobGuid);
                if (objJobState == EnumJobState.Paused)
                {
                    m_bIsPaused = true;
                }
                else if (objJobState == EnumJobState.Resuming)
                {
                    m_bIsPaused = false;
                    objJobStatusRead.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                }

            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
            return;
        }
        /// <summary>
        /// Returns true when the path starts with at least one backslash, stripping them one by
        /// one. \\server\share and an already prefixed \\?\C:\x give true, and C:\Data gives false.
        /// A path made only of backslashes is emptied, the next Substring throws, and the catch
        /// logs it and returns true; an empty input returns false the same way.
        /// </summary>
        public bool IsNetworkPathForLogPathExist(string strLongPath, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            bool bNetworkPath = false;
            try
            {
                while (true)
                {
                    if (String.Compare(strLongPath.Substring(0, 1), @"\", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        strLongPath = strLongPath.Substring(1);
                        bNetworkPath = true;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
            return bNetworkPath;
        }
    }
}

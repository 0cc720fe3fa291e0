/*
 * Copies objects from Amazon S3 buckets or folders to an AWS S3 or Azure Blob destination, one
 * file at a time, through a temporary local file. StartBackup walks the selected objects. For each
 * folder, a background task lists pages with ListObjectsV2 into a shared queue and pushes
 * subfolders onto a stack, while the calling thread drains the queue and runs at most two
 * concurrent DownloadVersion tasks, each downloading by byte ranges and then uploading. Two timers
 * poll the stored job state every two seconds to pause, resume or cancel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Amazon;
using Amazon.S3;
using Amazon.S3.Model;
using CloudInterfaces;
using DestinationImplementation;
using ReadWriteXml;

namespace S3Implementation
{
    /// <summary>
    /// One instance holds the state of one backup run. The cancellation source is created with the
    /// instance and never replaced here, so once it is cancelled every later check in this object
    /// sees the cancel. Counters, queue and pending log entries are reset at the start of each
    /// folder. Only one folder is processed at a time, even though its files download in parallel.
    /// </summary>
    public class CS3BackupEngineForCloudDestination : ICloudBackupEngineForCloudDestination
    {
        /// <summary>
        /// Each lock object guards one piece of shared state, in order of declaration: the page
        /// queue, m_taskStatus, the error log, the CSessionInfo totals, lTotalBackpSize and
        /// m_FilesDetails. Keeping them separate lets download tasks update totals while the
        /// listing task enqueues pages.
        /// </summary>
        object lockQueue = new object();
        object lockTaskStatus = new object();
        object lockErrorLogFile = new object();
        object lockSessionInfo = new object();
        object lockTotalbackupInFolder = new object();
        object lockFilesDetails = new object();
        /// <summary>
        /// Bytes backed up in the current folder. It is reset when a folder starts and raised only
        /// after a successful upload, under lockTotalbackupInFolder. It is written into the folder
        /// summary with every file result.
        /// </summary>
        long lTotalBackpSize;
        /// <summary>
        /// Per-folder file outcome counters. The download tasks increment them, and they are reset
        /// when each folder starts. After the folder's queue is drained, they decide between
        /// Completed and Failed for the folder summary.
        /// </summary>
        volatile int lFailedFileCount;
        volatile int lSuccessFileCount;
        /// <summary>
        /// Message handed back to the StartBackup caller when the run was not cancelled: either
        /// empty, or "License Limit Exceeded" after DownloadFile finds no storage left.
        /// </summary>
        volatile string m_strErrMsg = "";
        /// <summary>
        /// Pause flags written only by Tracker on its timer thread. A ref to a field aliases the
        /// field's storage, so a pause set after CreateFile has started is still visible inside it.
        /// </summary>
        volatile bool bIsPaused;
        bool bIsPausedNotVolatile;
        /// <summary>
        /// Set once DownloadFile finds the license has no storage left for a file. Nothing in this
        /// class clears it, so every loop that checks it stops for the rest of the run, across all
        /// folders.
        /// </summary>
        volatile bool bIsLicesneLimitExceed;
        /// <summary>
        /// Cancelled only by KillJob. Its token is also passed to GetObjectAsync, to the copy wait
        /// and to the destination calls, so a cancel can end a request that is already in progress.
        /// </summary>
        volatile CancellationTokenSource m_CancellationTokenSource = new CancellationTokenSource();       
        /// <summary>
        /// Kept in fields so the timers stay referenced for the whole run; an unreferenced
        /// System.Threading.Timer can be collected and stop firing.
        /// </summary>
        System.Threading.Timer m_timerToTrackPauseAndResume;
        System.Threading.Timer m_timerToKillProcess;
        /// <summary>
        /// Outcome of the current folder's listing. The listing task writes it and the consumer
        /// reads it, both under lockTaskStatus. It starts as Complete, becomes Failed when the
        /// first page fails all retries, and becomes PartiallyComplete when a later page does.
        /// </summary>
        private EnumTaskStatus m_taskStatus;
        /// <summary>
        /// Used only to create destination directories; each uploaded file gets its own instance
        /// from GetDestinationImplementationClass. It stays null for other destination types.
        /// </summary>
        private ICloudDestinationImplementation m_DestinationImplementation;
        /// <summary>
        /// Each entry is one listing page: the objects directly under the folder prefix, minus keys
        /// ending in '/'. A page can be an empty list and is still enqueued.
        /// </summary>
        Queue<List<Amazon.S3.Model.S3Object>> queueS3Objects = new Queue<List<Amazon.S3.Model.S3Object>>();
        /// <summary>
        /// Pending backup-log entries keyed by destination path, so a later result for the same
        /// path replaces the earlier entry. The dictionary is written out when it reaches 5000
        /// entries and when a folder finishes.
        /// </summary>
        Dictionary<string, CFileDetail> m_FilesDetails = new Dictionary<string, CFileDetail>();
        /// <summary>
        /// Default only. StartBackup replaces it with strTempPath combined with the job GUID before
        /// any file is downloaded.
        /// </summary>
        string m_strTempDirectoryPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
        /// <summary>
        /// Initial count 2, so at most two DownloadVersion tasks run at a time.
        /// EnumrateAndDownloadFile waits on it before starting each task, and DownloadVersion
        /// releases it in its finally block.
        /// </summary>
        Semaphore m_SemaphoreForThreadControl = new Semaphore(2, 5);

        /// <summary>
        /// Runs the whole backup synchronously on the calling thread and reports the outcome
        /// through strErrMsg. Exceptions are logged, not rethrown. If one escapes before the end,
        /// strErrMsg keeps the caller's value and the temp folder is left in place.
        /// </summary>
        public void StartBackup(ICloudConnection s3CloudConnection, List<ICloudObject> sourceSelectedObjects, IMigrationFilter cFilterInfo, ICloudDestination cloudDestination, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, ref string strErrMsg, CSessionInfo cSessionInfo, string strTempPath)
        {
            try
            {
                // A leftover current-progress file for this job is removed, so the
                // current-processing details start empty.
                string strCurrentProcessingDetails = CPathHandle.GetCurrentProgreesDetailPath(strProjectGuid, strJobGuid);
                if (File.Exists(strCurrentProcessingDetails))
                {
                    File.Delete(strCurrentProcessingDetails);
                }
                m_strTempDirectoryPath = strTempPath;
                // Example: strTempPath T and job GUID G give T\G. Every temp file of the job is
                // written here, and the whole folder is deleted recursively at the end.
                m_strTempDirectoryPath = Path.Combine(m_strTempDirectoryPath, strJobGuid);
                if (!Directory.Exists(m_strTempDirectoryPath))
                {
                    Directory.CreateDirectory(m_strTempDirectoryPath);
                }
                // Both timers fire immediately and then every 2000 ms on pool threads, so pause,
                // resume and cancel are noticed within about two seconds while the loops below
                // run.
                CreateTimer(strProjectGuid, strJobGuid, sessionId.ToString());
                CreateTimerTOKillProcess(strProjectGuid, strJobGuid, sessionId.ToString());
                // For destination type BackupToDisk, or any type other than BackupToAWSS3 or backupToAzureBlobStorage,
                // m_DestinationImplementation stays null. AddProgressStatusAndCreateFolder then
                // fails inside its try block and the folder is recorded as Failed.
                if (cloudDestination.GetDestinationType() != EnumDestinationType.BackupToDisk)
                {
                    if (cloudDestination.GetDestinationType() == EnumDestinationType.BackupToAWSS3)
                    {
                        m_DestinationImplementation = new CAWSDestinationImplementation(cloudDestination.GetCloudCredential());
                    }
                    else if (cloudDestination.GetDestinationType() == EnumDestinationType.backupToAzureBlobStorage)
                    {
                        m_DestinationImplementation = new CAzureDestinationImplementation(cloudDestination.GetCloudCredential());
                    }
                }

                // The source connection must be a CS3Connection and every selected object a
                // CS3Object. Any other type throws InvalidCastException, which ends the run
                // through the catch below.
                CS3Connection objCS3Connection = (CS3Connection)s3CloudConnection;
                foreach (CS3Object folderObject in sourceSelectedObjects)
                {
                    if (bIsLicesneLimitExceed)
                    {
                        break;
                    }

                    // Blocks here while the job is paused, and returns false only when the job is
                    // cancelled.
                    if (CheckCancellationAndPauseStatus("", strProjectGuid, strJobGuid, sessionId) == false)
                    {
                        break;
                    }
                    // Any other check state is skipped without a summary entry.
                    if (folderObject.GetCheckState() == DownloadType.DownloadWithFullHierarchy)
                    {
                        // A false result from either enumerator ends the loop over the remaining
                        // selected objects.
                        if (EnumurateFullHierarchy(folderObject, objCS3Connection.GetAWSConnection(), cFilterInfo, cloudDestination, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                        {
                            break;
                        }
                    }
                    else if (folderObject.GetCheckState() == DownloadType.DownloadCurrentFolderOnly)
                    {
                        if (EnumurateOnlyCurrentFolder(folderObject, objCS3Connection.GetAWSConnection(), cFilterInfo, cloudDestination, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                        {
                            break;
                        }
                    }
                }
                // Cancellation takes precedence over any stored message.
                strErrMsg = m_CancellationTokenSource.IsCancellationRequested ? "Aborted By User" : m_strErrMsg;
                // This removes any temp file left by a file that did not finish.
                if (Directory.Exists(m_strTempDirectoryPath))
                {
                    Directory.Delete(m_strTempDirectoryPath, true);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
        }

        /// <summary>
        /// Backs up one bucket or folder, then each subfolder found while listing it, depth-first,
        /// by recursing on the stack. The order is fixed: reset the shared per-folder state, create
        /// the destination folder, start the listing task, wait for its first page, drain the
        /// queue, record the folder status, then recurse. Returns true even when the folder fails,
        /// so the siblings continue.
        /// </summary>
        bool EnumurateFullHierarchy(CS3Object folderObject, AmazonS3Client amazonS3Client, IMigrationFilter cFilterInfo, ICloudDestination cloudDestination, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            try
            {
                // The reset must happen before the listing task starts, because that task writes
                // the queue and m_taskStatus. Leftovers from the previous folder would otherwise
                // be downloaded or decide this folder's status.
                lock (lockQueue)
                {
                    queueS3Objects.Clear();
                }
                lock(lockTaskStatus)
                {
                    m_taskStatus = EnumTaskStatus.Complete;
                }
                lTotalBackpSize = 0;
                lSuccessFileCount = 0;
                lFailedFileCount = 0;
                m_FilesDetails.Clear();
                string destinationPath = cloudDestination.GetDestinationPath();
                string strBucketName = folderObject.GetBucketName();
                string prefix = null;

                // For a bucket, the listing prefix stays null so the bucket root is listed, and
                // the path is set to the bucket name. For a folder, the path ends with '/', which
                // is dropped: base "backup", bucket "b1" and path "docs/2020/" give
                // "backup/b1/docs/2020", with prefix "docs/2020/".
                if (folderObject.GetTypeString() == "Bucket")
                {
                    destinationPath = destinationPath + "/" + folderObject.GetName();
                    strBucketName = folderObject.GetName();
                    folderObject.SetPath(strBucketName);
                }
                else
                {
                    destinationPath = destinationPath + "/" + folderObject.GetBucketName() + "/" + folderObject.GetPath().Substring(0, folderObject.GetPath().Length - 1);
                    prefix = folderObject.GetPath();
                }

                // A copy leaves the caller's destination unchanged. Its path stays the base path,
                // because subfolder paths are already full key prefixes. After the directory is
                // created, the copy's cloud object becomes that directory, so subfolders are
                // created inside it.
                ICloudDestination cloudDestinationTemp = new CCloudDestination();
                cloudDestinationTemp.SetCloudCredential(cloudDestination.GetCloudCredential());
                cloudDestinationTemp.SetCloudObject(cloudDestination.GetCloudObject());
                cloudDestinationTemp.SetDestinationPath(cloudDestination.GetDestinationPath());
                cloudDestinationTemp.SetDetinationType(cloudDestination.GetDestinationType());

                // destinationPath is passed by ref, so the destination implementation may change
                // it. Every later record of this folder uses the returned value.
                ICloudObject cloudDestinationDirectory = AddProgressStatusAndCreateFolder(folderObject, cloudDestinationTemp.GetCloudObject(), strProjectGuid, strJobGuid, sessionId, cSessionInfo, ref destinationPath,(CMigrationFilter)cFilterInfo);

                // A folder that cannot be created is recorded as Failed and skipped together with
                // its subfolders. Returning true lets the other selected objects continue.
                if (cloudDestinationDirectory == null)
                {
                    CFolderDetail folderDetail = new CFolderDetail();
                    folderDetail.SourcePath = folderObject.GetPath();
                    folderDetail.DestinationPath = destinationPath;
                    folderDetail.SuccessFileCount = "0";
                    folderDetail.FailFileCount = "0";
                    folderDetail.Status = "Failed";
                    folderDetail.ErrorDetails = null;
                    folderDetail.FolderId = destinationPath;
                    folderDetail.FolderProcessedEndTime = "";
                    folderDetail.TotalSizeBackup = "0";
                    new CReadWriteBackupSummary().WriteBackupSummary(folderDetail, strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }

                cloudDestinationTemp.SetCloudObject(cloudDestinationDirectory);
                CurrentProcessedFolderDetail folderDetailForCurrentProcessing = new CurrentProcessedFolderDetail();
                folderDetailForCurrentProcessing.FolderPath = destinationPath;
                // The name is the text after the last '/': "backup/b1/docs/2020" gives "2020".
                folderDetailForCurrentProcessing.FolderName = destinationPath.Substring(destinationPath.LastIndexOf('/') + 1);
                folderDetailForCurrentProcessing.TotalFileCount = "0";
                folderDetailForCurrentProcessing.ProcessedFileCount = "0";
                new CReadWriteCurrentProcessingDetails().AddFolderDetail(folderDetailForCurrentProcessing, strProjectGuid, strJobGuid);

                CReadWriteBackupSummary objReadWriteBackupSummarty = new CReadWriteBackupSummary();
                CFolderDetail folderDetailForBackupSummary = new CFolderDetail();
                if (folderObject.GetTypeString() == "Bucket")
                {
                    folderDetailForBackupSummary.SourcePath = folderObject.GetName();
                }
                else
                {
                    // SourcePath keeps the folder path's trailing '/', for example
                    // "b1/docs/2020/".
                    folderDetailForBackupSummary.SourcePath = folderObject.GetBucketName() + "/" + folderObject.GetPath();
                }
                folderDetailForBackupSummary.DestinationPath = destinationPath;
                folderDetailForBackupSummary.SuccessFileCount = "0";
                folderDetailForBackupSummary.FailFileCount = "0";
                folderDetailForBackupSummary.Status = "Processing";
                folderDetailForBackupSummary.ErrorDetails = null;
                folderDetailForBackupSummary.FolderId = destinationPath;
                folderDetailForBackupSummary.FolderProcessedEndTime = "";
                folderDetailForBackupSummary.TotalSizeBackup = "0";
                // The row is keyed by destinationPath (FolderId). UpdateFileDetailAndFolderDetail
                // later finds it by cutting each file's destination path at its last '/'.
                objReadWriteBackupSummarty.WriteBackupSummary(folderDetailForBackupSummary, strProjectGuid, strJobGuid, sessionId.ToString());
                Stack<CS3Object> stack = new Stack<CS3Object>();

                // Listing runs in the background while this thread consumes pages. The producer
                // also pushes subfolders onto this stack. The stack is only read after the listing
                // task has finished and the queue has been drained.
                Task listingTask = Task.Run(() => { GetFilesAndFolders(strBucketName, prefix, amazonS3Client, strProjectGuid, strJobGuid, sessionId, folderObject, stack, destinationPath); });
                int totalQueueCount = 0;
                EnumTaskStatus enumTaskStatus = EnumTaskStatus.Processing; ;
                lock (lockQueue)
                {
                    totalQueueCount = queueS3Objects.Count;
                }
                lock (lockTaskStatus)
                {
                    enumTaskStatus = m_taskStatus;
                }

                // Waits until the listing task has queued its first page, has reported Failed, or
                // the job is cancelled. A successful page always enqueues a list, even an empty
                // one, so an empty folder also ends this wait.
                while ((totalQueueCount != 0 || enumTaskStatus == EnumTaskStatus.Failed) == false)
                {
                 
                    if(m_CancellationTokenSource.IsCancellationRequested == true)
                    {
                        break;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(1000);
                        lock (lockQueue)
                        {
                            totalQueueCount = queueS3Objects.Count;
                        }
                        lock (lockTaskStatus)
                        {
                            enumTaskStatus = m_taskStatus;
                        }
                    }                   
                }
                // The first page failed all retries. GetFilesAndFolders has already written
                // Failed, and this write sets the end time. No files or subfolders were found to
                // process.
                if (enumTaskStatus == EnumTaskStatus.Failed)
                {
                    objReadWriteBackupSummarty.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                    return true;
                }
                // Keeps taking pages until the queue is empty and the listing task has ended.
                // While listing is still running but nothing is queued, it sleeps a second and
                // checks again.
                while (queueS3Objects.Count != 0 || listingTask.IsCompleted == false)
                {
                    if(bIsLicesneLimitExceed)
                    {
                        break;
                    }

                    List<Amazon.S3.Model.S3Object> s3Objects = null;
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

                    // Returns only after every file of the page has been handled. Pages are
                    // therefore processed one after another, while files within a page run in
                    // parallel.
                    if (EnumrateAndDownloadFile(s3Objects, folderObject, cloudDestination, cFilterInfo, amazonS3Client, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo, destinationPath) == false)
                    {
                        return false;
                    }
                }
             
                CReadWriteCurrentProcessingDetails objCReadWriteCurrentProcessingDetails = new CReadWriteCurrentProcessingDetails();
                // Ends the folder's current-processing entry before the final status is written.
                objCReadWriteCurrentProcessingDetails.RemoveFolderDetail(destinationPath,strProjectGuid, strJobGuid);
                string folderProcessingEndTime = DateTime.Now.ToString();
                // Entries below the 5000 flush threshold are written here, so each folder's log is
                // complete before the next folder clears the dictionary.
                if (strBackupLogWriteOrNot == "1" && m_FilesDetails.Count != 0)
                {
                    CReadWriteBackupLog readWriteBackupLogObj = new CReadWriteBackupLog();
                    
                    readWriteBackupLogObj.WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionId.ToString());
                    m_FilesDetails.Clear();
                }

              
                // When the license limit was reached, no status is set here; DownloadFile has
                // already marked the folder "License Limit Exceeded".
                if (bIsLicesneLimitExceed == false)
                {
                    if (m_CancellationTokenSource.IsCancellationRequested == false)
                    {
                        lock (lockTaskStatus)
                        {
                            enumTaskStatus = m_taskStatus;
                        }

                       // Completed needs no failed file and a listing that read every page, even
                       // if there were zero files. Example: 3 successes, 0 failures and Complete
                       // give Completed. Any failed file gives Failed and counts a failed folder.
                       // So does a listing that ended early (PartiallyComplete), even with no
                       // failed file.
                       if (((lSuccessFileCount == 0 && lFailedFileCount == 0  && enumTaskStatus == EnumTaskStatus.Complete) || (lSuccessFileCount != 0 && lFailedFileCount == 0 && enumTaskStatus == EnumTaskStatus.Complete)))
                        {
                            objReadWriteBackupSummarty.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Completed", folderProcessingEndTime);
                            cSessionInfo.lTotalSuccessFolderCount++;
                        }
                        else if ((lSuccessFileCount != 0 && lFailedFileCount == 0 && enumTaskStatus == EnumTaskStatus.PartiallyComplete) || (lSuccessFileCount == 0 && lFailedFileCount == 0 && enumTaskStatus == EnumTaskStatus.PartiallyComplete) || (lFailedFileCount != 0))
                        {
                            objReadWriteBackupSummarty.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", folderProcessingEndTime);
                            cSessionInfo.lTotalailFolderCount++;
                        }
                    }
                    else
                    {
                        // A cancelled folder is marked aborted and counts toward neither folder
                        // total.
                        objReadWriteBackupSummarty.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Aborted By User", folderProcessingEndTime);
                    }
                }

                // Subfolders run after this folder's own files. The stack pops the last common
                // prefix listed first. Each popped folder finishes completely, its own subfolders
                // included, before the next pop.
                while (stack.Count > 0)
                {
                    if (bIsLicesneLimitExceed)
                    {
                        break;
                    }

                    if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                    {
                        break;
                    }
                    // Passes cloudDestinationTemp, whose cloud object is the directory just
                    // created, so the child's directory is created beneath it.
                    if (EnumurateFullHierarchy(stack.Pop(), amazonS3Client, cFilterInfo, cloudDestinationTemp, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                    {
                        return false;
                    }
                }

            }
            catch (Exception exception)
            {
                // An exception ends this folder and its unvisited subfolders, but returning true
                // still lets the caller continue.
                WriteErrorLog(exception, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }
        /// <summary>
        /// Same sequence as EnumurateFullHierarchy for a single folder, without recursion:
        /// subfolders the listing pushes onto the stack are never visited. Downloads here get
        /// cloudDestinationTemp, so files see the created directory as their cloud object.
        /// </summary>
        bool EnumurateOnlyCurrentFolder(CS3Object folderObject, AmazonS3Client amazonS3Client, IMigrationFilter cFilterInfo, ICloudDestination cloudDestination, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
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

                string destinationPath = cloudDestination.GetDestinationPath();
                string strBucketName = folderObject.GetBucketName();
                string prefix = folderObject.GetPath();

                if (folderObject.GetTypeString() == "Bucket")
                {
                    destinationPath = destinationPath + "/" + folderObject.GetName();
                    strBucketName = folderObject.GetName();
                    folderObject.SetPath(strBucketName);
                }
                else
                {
                    // In the folder branch, the listing prefix is the folder path with its
                    // trailing '/', so only objects directly under it are listed.
                    destinationPath = destinationPath + "/" + folderObject.GetBucketName() + "/" + folderObject.GetPath().Substring(0, folderObject.GetPath().Length - 1);
                    prefix = folderObject.GetPath();
                }

                ICloudDestination cloudDestinationTemp = new CCloudDestination();
                cloudDestinationTemp.SetCloudCredential(cloudDestination.GetCloudCredential());
                cloudDestinationTemp.SetCloudObject(cloudDestination.GetCloudObject());
                cloudDestinationTemp.SetDestinationPath(cloudDestination.GetDestinationPath());
                cloudDestinationTemp.SetDetinationType(cloudDestination.GetDestinationType());
               
                ICloudObject cloudDestinationDirectory = AddProgressStatusAndCreateFolder(folderObject, cloudDestinationTemp.GetCloudObject(), strProjectGuid, strJobGuid, sessionId, cSessionInfo, ref destinationPath,(CMigrationFilter)cFilterInfo);

                if (cloudDestinationDirectory == null)
                {
                    CFolderDetail folderDetail = new CFolderDetail();
                    folderDetail.SourcePath = folderObject.GetPath();
                    folderDetail.DestinationPath = destinationPath;
                    folderDetail.SuccessFileCount = "0";
                    folderDetail.FailFileCount = "0";
                    folderDetail.Status = "Failed";
                    folderDetail.ErrorDetails = null;
                    folderDetail.FolderId = destinationPath;
                    folderDetail.FolderProcessedEndTime = "";
                    folderDetail.TotalSizeBackup = "0";
                    new CReadWriteBackupSummary().WriteBackupSummary(folderDetail, strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }
                cloudDestinationTemp.SetCloudObject(cloudDestinationDirectory);
                CurrentProcessedFolderDetail folderDetailForCurrentProcessing = new CurrentProcessedFolderDetail();
                folderDetailForCurrentProcessing.FolderPath = destinationPath;
                folderDetailForCurrentProcessing.FolderName = destinationPath.Substring(destinationPath.LastIndexOf('/') + 1);
                folderDetailForCurrentProcessing.TotalFileCount = "0";
                folderDetailForCurrentProcessing.ProcessedFileCount = "0";
                new CReadWriteCurrentProcessingDetails().AddFolderDetail(folderDetailForCurrentProcessing, strProjectGuid, strJobGuid);
                CReadWriteBackupSummary objReadWriteBackupSummarty = new CReadWriteBackupSummary();
                CFolderDetail folderDetailForBackupSummary = new CFolderDetail();
                if (folderObject.GetTypeString() == "Bucket")
                {
                    folderDetailForBackupSummary.SourcePath = folderObject.GetName();
                }
                else
                {
                    folderDetailForBackupSummary.SourcePath = folderObject.GetBucketName() + "/" + folderObject.GetPath();
                }
                folderDetailForBackupSummary.DestinationPath = destinationPath;
                folderDetailForBackupSummary.SuccessFileCount = "0";
                folderDetailForBackupSummary.FailFileCount = "0";
                folderDetailForBackupSummary.Status = "Processing";
                folderDetailForBackupSummary.ErrorDetails = null;
                folderDetailForBackupSummary.FolderId = destinationPath;
                folderDetailForBackupSummary.TotalSizeBackup = "0";
                objReadWriteBackupSummarty.WriteBackupSummary(folderDetailForBackupSummary, strProjectGuid, strJobGuid, sessionId.ToString());
                // Still needed because GetFilesAndFolders pushes every common prefix onto it; it
                // is dropped when the method returns.
                Stack<CS3Object> stack = new Stack<CS3Object>();

                Task listingTask = Task.Run(() => { GetFilesAndFolders(strBucketName, prefix, amazonS3Client, strProjectGuid, strJobGuid, sessionId, folderObject, stack, destinationPath); });
                int totalQueueCount = 0;
                EnumTaskStatus enumTaskStatus = EnumTaskStatus.Processing; ;
                lock (lockQueue)
                {
                    totalQueueCount = queueS3Objects.Count;
                }
                lock (lockTaskStatus)
                {
                    enumTaskStatus = m_taskStatus;
                }
                // Same first-page wait as in EnumurateFullHierarchy: one queued page, Failed, or a
                // cancel ends it.
                while ((totalQueueCount != 0 || enumTaskStatus == EnumTaskStatus.Failed) == false)
                {
                    if (m_CancellationTokenSource.IsCancellationRequested == true)
                    {
                        break;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(1000);
                        lock (lockQueue)
                        {
                            totalQueueCount = queueS3Objects.Count;
                        }
                        lock (lockTaskStatus)
                        {
                            enumTaskStatus = m_taskStatus;
                        }
                    }                 
                }
                if (enumTaskStatus == EnumTaskStatus.Failed)
                {
                    objReadWriteBackupSummarty.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                    return true;
                }
                while (queueS3Objects.Count != 0 || listingTask.IsCompleted == false)
                {
                    if (bIsLicesneLimitExceed)
                    {
                        break;
                    }

                    List<Amazon.S3.Model.S3Object> s3Objects = null;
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

                    if (EnumrateAndDownloadFile(s3Objects, folderObject, cloudDestinationTemp, cFilterInfo, amazonS3Client, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo, destinationPath) == false)
                    {
                        return false;
                    }
                }
                CReadWriteCurrentProcessingDetails objCReadWriteCurrentProcessingDetails = new CReadWriteCurrentProcessingDetails();
                objCReadWriteCurrentProcessingDetails.RemoveFolderDetail(destinationPath, strProjectGuid, strJobGuid);
                string folderProcessingEndTime = DateTime.Now.ToString();
                if (strBackupLogWriteOrNot == "1" && m_FilesDetails.Count != 0)
                {
                    CReadWriteBackupLog readWriteBackupLogObj = new CReadWriteBackupLog();
                    readWriteBackupLogObj.WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionId.ToString());
                    m_FilesDetails.Clear();
                }

                // The status decision matches EnumurateFullHierarchy: Completed only with no
                // failed file and a listing that reached its last page.
                if (bIsLicesneLimitExceed == false)
                { 
                    if (m_CancellationTokenSource.IsCancellationRequested == false)
                    {
                        lock (lockTaskStatus)
                        {
                            enumTaskStatus = m_taskStatus;
                        }

                        if (((lSuccessFileCount == 0 && lFailedFileCount == 0 && enumTaskStatus == EnumTaskStatus.Complete) || (lSuccessFileCount != 0 && lFailedFileCount == 0 && enumTaskStatus == EnumTaskStatus.Complete)))
                        {
                            objReadWriteBackupSummarty.UpdateFolderStatus(destinationPath,strProjectGuid,strJobGuid, sessionId.ToString(), "Completed", folderProcessingEndTime);
                            cSessionInfo.lTotalSuccessFolderCount++;
                        }
                        else if ((lSuccessFileCount != 0 && lFailedFileCount == 0 && enumTaskStatus == EnumTaskStatus.PartiallyComplete) || (lSuccessFileCount == 0 && lFailedFileCount == 0 && enumTaskStatus == EnumTaskStatus.PartiallyComplete) || (lFailedFileCount != 0))
                        {
                            objReadWriteBackupSummarty.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", folderProcessingEndTime);
                            cSessionInfo.lTotalailFolderCount++;
                        }
                    }
                    else
                    {
                        objReadWriteBackupSummarty.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Aborted By User", folderProcessingEndTime);
                    }
                }
            }
            catch (Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }

        /// <summary>
        /// Creates the destination folder through m_DestinationImplementation and returns its cloud
        /// object, or null. Null also covers an exception, such as a null
        /// m_DestinationImplementation, because cloudDestinationDirectory is still null when the
        /// catch logs and falls through.
        /// </summary>
        CloudInterfaces.ICloudObject AddProgressStatusAndCreateFolder(CS3Object folderObject, ICloudObject cloudObject, string strProjectGuid, string strJobGuid, int sessionId, CSessionInfo cSessionInfo,ref string destinationPath, CMigrationFilter cMigrationFilter)
        {
            CloudInterfaces.ICloudObject cloudDestinationDirectory = null;
            try
            {
                string strErrMsg = "";
                CReadWriteProgressStatus objReadWriteProgressStatus = new CReadWriteProgressStatus();
                objReadWriteProgressStatus.WriteOrUpdateJobStatus("Start Processing folder " + folderObject.GetPath(), strProjectGuid, strJobGuid);
                // The cancellation token lets a cancel end the create call. On failure, the
                // implementation reports its reason through strErrMsg, which is copied into the
                // log.
                cloudDestinationDirectory = m_DestinationImplementation.CreateDirectory(ref destinationPath, cloudObject, folderObject, cMigrationFilter, ref strErrMsg, strProjectGuid, strJobGuid, sessionId.ToString(), m_CancellationTokenSource);

                if (cloudDestinationDirectory == null)
                {
                    WriteErrorLog(new Exception("Error while Creating Folder in Destination \n Error :" + strErrMsg + " "), strProjectGuid, strJobGuid, sessionId.ToString());
                    return null;
                }
                objReadWriteProgressStatus.WriteOrUpdateJobStatus("Creating folder " + destinationPath + " in Local....", strProjectGuid, strJobGuid);
            }
            catch (Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return cloudDestinationDirectory;
        }
        /// <summary>
        /// Entry point of each download task. It picks all versions, the N newest, or only the
        /// current object, then filters and calls DownloadFile. On every path, including an
        /// exception, the finally releases the semaphore slot taken before the task started.
        /// EnumrateAndDownloadFile does not read its return value.
        /// </summary>
        bool DownloadVersion(CS3Object folderObject, Amazon.S3.Model.S3Object s3Object, ICloudDestination cloudDestination, IMigrationFilter cFilterInfo, AmazonS3Client awss3Client, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            try
            {
                if(cFilterInfo.GetIncludeVersionCheck())
                {
                    if(cFilterInfo.GetAllVersionsCheck())
                    {
                        if(DownLoadAllVersions(folderObject,s3Object,cloudDestination,cFilterInfo,awss3Client,strProjectGuid,strJobGuid,sessionId,strBackupLogWriteOrNot,licenseValidator,cSessionInfo) == false)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // A count that is not a number throws here; the catch logs it and the file
                        // is skipped.
                        int numberOfRecentVersions = Convert.ToInt32(cFilterInfo.GetNumberOfRecentVersions());
                        if(DownLoadRecentVersions(folderObject, s3Object, cloudDestination, cFilterInfo, awss3Client, numberOfRecentVersions, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    string fileName = string.Empty;
                    // Builds the name relative to the folder. For a bucket it is the whole key;
                    // for a folder, the folder path is cut off: path "docs/" and key "docs/a.txt"
                    // give "a.txt". A bucket object's bucket name is set because GetAndCopyStream
                    // takes the bucket from GetBucketName.
                    if (folderObject.GetTypeString() == "Bucket")
                    {
                        fileName = s3Object.Key.Substring(0);
                        folderObject.SetBucketName(folderObject.GetName());
                    }
                    else
                    {
                        fileName = s3Object.Key.Substring(folderObject.GetPath().Length);
                    }
                    Validator objValidator = new Validator();
                    // The name becomes both the temp file name and the last part of the
                    // destination path. The listed characters are passed to ReplaceInvalidChar,
                    // which takes fileName by ref.
                    objValidator.ReplaceInvalidChar(ref fileName, "*:?<>|\\/\"");
                    // Filters apply to the object's last-modified time and to the extension of the
                    // cleaned name.
                    if (CheckFilter(cFilterInfo, s3Object.LastModified, Path.GetExtension(fileName), strProjectGuid, strJobGuid, sessionId))
                    {
                        // cloudDestination is the per-file copy made in EnumrateAndDownloadFile,
                        // so appending the name changes no other file's path. Example:
                        // "backup/b1/docs" becomes "backup/b1/docs/a.txt".
                        cloudDestination.SetDestinationPath(cloudDestination.GetDestinationPath() + "/" + fileName);
                        // An empty version ID downloads the current object; s3Object.Size is the
                        // listed size.
                        if (DownloadFile(folderObject, s3Object, fileName, cloudDestination, awss3Client, "", s3Object.Size, cFilterInfo, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            finally
            {
                // Must run on every path. A task that ended without releasing would leave one slot
                // fewer, and with both slots gone WaitOne would block the consumer.
                m_SemaphoreForThreadControl.Release();
            }
            return true;
        }
        /// <summary>
        /// Lists every version of the key, then downloads each non-deleted version that passes the
        /// filter, all to the same destination path. Listing failures are retried. If all attempts
        /// fail or the job is cancelled, the key is logged and skipped and true is returned, so no
        /// failed file is counted.
        /// </summary>
        bool DownLoadAllVersions(CS3Object folderObject, Amazon.S3.Model.S3Object s3Object, ICloudDestination cloudDestination, IMigrationFilter cFilterInfo, AmazonS3Client awss3Client, string strProjectGuid, string strJobGuid, int sessionId,string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            try
            {
                string fileName = string.Empty;
                if (folderObject.GetTypeString() == "Bucket")
                {
                    fileName = s3Object.Key.Substring(0);
                    folderObject.SetBucketName(folderObject.GetName());
                }
                else
                {
                    fileName = s3Object.Key.Substring(folderObject.GetPath().Length);
                }


                string strErrMsg = "";

                List<Amazon.S3.Model.ListVersionsResponse> listVersionsResponses = new List<ListVersionsResponse>();
                int totalVersions = 0;

                // Attempt counter starting at 1; the loop runs while it is at most 3, so there are
                // three listing attempts. Trace: fail at 1 → 2, wait 5 s; fail at 2 → 3, wait 10
                // s; fail at 3 → 4, wait 20 s, then the check below gives up.
                int retryCountForAllVersionsAndDownload = 1;
                bool isGetAllVersionsOfFileRetryNeeded = false;
                int timeoutForGetVersionOfFile = 5000;

                do
                {
                    if(bIsLicesneLimitExceed)
                    {
                        break;
                    }

                    if (CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId) == false)
                    {
                        break;
                    }
                    if (GetVersionsOfFile(listVersionsResponses, folderObject, s3Object, awss3Client, ref totalVersions, strProjectGuid, strJobGuid, sessionId, ref strErrMsg) == false)
                    {
                        // When the network is down, the job is shown as NoInternet. This thread
                        // then polls every second until a network is available or the job is
                        // cancelled, and the attempt still counts toward the limit.
                        if (strErrMsg == "No Internet")
                        {
                            // Pages from the failed attempt are dropped so the retried list does
                            // not hold them twice.
                            listVersionsResponses.Clear();
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                            CReadWriteJobStatus objReadWriteProgressStatus = new CReadWriteJobStatus();
                            objReadWriteProgressStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (NetworkInterface.GetIsNetworkAvailable() == false && m_CancellationTokenSource.IsCancellationRequested == false)
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                            WriteErrorLog(new Exception("Internet Avialble"), strProjectGuid, strJobGuid, sessionId.ToString());
                            objReadWriteProgressStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            retryCountForAllVersionsAndDownload++; ;
                            isGetAllVersionsOfFileRetryNeeded = true;
                        }
                        else
                        {
                            retryCountForAllVersionsAndDownload++;
                            isGetAllVersionsOfFileRetryNeeded = true;
                        }
                        string errorMsg = "Error while getting Versions of File " + cloudDestination.GetDestinationPath() + "/" + fileName + " " + string.Format("And Error is {0} retry Count {1}", strErrMsg, retryCountForAllVersionsAndDownload);
                        WriteErrorLog(new Exception(errorMsg), strProjectGuid, strJobGuid, sessionId.ToString());
                        System.Threading.Thread.Sleep(timeoutForGetVersionOfFile);
                        timeoutForGetVersionOfFile = timeoutForGetVersionOfFile * 2;
                    }
                    else
                    {
                        isGetAllVersionsOfFileRetryNeeded = false;
                    }
                } while ((retryCountForAllVersionsAndDownload <= 3) & isGetAllVersionsOfFileRetryNeeded == true);

                if(retryCountForAllVersionsAndDownload >= 4 || m_CancellationTokenSource.IsCancellationRequested == true)
                {
                    string errorMsg = "Error while getting Versions of File " + cloudDestination.GetDestinationPath() + "/" + fileName + " in All Retries";
                    WriteErrorLog(new Exception(errorMsg), strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }

                int count = 0;

                count = (totalVersions - GetNumberOfDeletedVersions(listVersionsResponses, strProjectGuid, strJobGuid, sessionId));

                foreach (ListVersionsResponse response in listVersionsResponses)
                {
                    if (bIsLicesneLimitExceed)
                    {
                        break;
                    }

                    if (CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId) == false)
                    {
                        break;
                    }
                    List<Amazon.S3.Model.S3ObjectVersion> s3ObjectVersions = response.Versions;
                    // Reverses, in place, the listed order of each page's versions before they are
                    // downloaded.
                    s3ObjectVersions.Reverse();
                    foreach (S3ObjectVersion s3ObjectVersion in s3ObjectVersions)
                    {
                        if (CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId) == false)
                        {
                            break;
                        }

                        // Delete markers have no content to download and are skipped.
                        if (s3ObjectVersion.IsDeleteMarker == false)
                        {
                            // Each version gets a fresh destination with the same path, the base
                            // plus "/" plus fileName. A later version's log entry therefore
                            // replaces the earlier one in m_FilesDetails.
                            ICloudDestination cloudDestinationTemp = new CCloudDestination();
                            cloudDestinationTemp.SetCloudCredential(cloudDestination.GetCloudCredential());
                            cloudDestinationTemp.SetCloudObject(cloudDestination.GetCloudObject());
                            cloudDestinationTemp.SetDetinationType(cloudDestination.GetDestinationType());
                            string fileNameTemp = fileName;
                            Validator objValidator = new Validator();
                            objValidator.ReplaceInvalidChar(ref fileNameTemp, "*:?<>|\\/\"");
                            count--;
                            if (CheckFilter(cFilterInfo,s3ObjectVersion.LastModified, Path.GetExtension(fileNameTemp), strProjectGuid, strJobGuid, sessionId))
                            {
                                cloudDestinationTemp.SetDestinationPath(cloudDestination.GetDestinationPath() + "/" + fileName);
                                // DownloadFile returns false only when the license has no storage
                                // left; that ends this key at once.
                                if(DownloadFile(folderObject, s3Object, fileNameTemp, cloudDestinationTemp, awss3Client, s3ObjectVersion.VersionId, s3ObjectVersion.Size, cFilterInfo, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot,licenseValidator, cSessionInfo) == false)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
           
            catch (Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }
        /// <summary>
        /// Like DownLoadAllVersions, but downloads at most numberOfRecentVersions non-deleted
        /// versions, counting across pages. count starts as the key's number of non-deleted
        /// versions. Both count and the remaining number fall by one for each non-deleted version
        /// met.
        /// </summary>
        bool DownLoadRecentVersions(CS3Object folderObject, Amazon.S3.Model.S3Object s3Object, ICloudDestination cloudDestination, IMigrationFilter cFilterInfo, AmazonS3Client awss3Client, int numberOfRecentVersions, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot,ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            try
            {
                string fileName = string.Empty;
                if (folderObject.GetTypeString() == "Bucket")
                {
                    fileName = s3Object.Key.Substring(0);
                    folderObject.SetBucketName(folderObject.GetName());
                }
                else
                {
                    fileName = s3Object.Key.Substring(folderObject.GetPath().Length);
                }


                string strErrMsg = "";

                List<Amazon.S3.Model.ListVersionsResponse> listVersionsResponses = new List<ListVersionsResponse>();
                int totalVersions = 0;

                int retryCountForAllVersionsAndDownload = 1;
                bool isGetAllVersionsOfFileRetryNeeded = false;
                int timeoutForGetVersionOfFile = 5000;

                do
                {
                    if(bIsLicesneLimitExceed)
                    {
                        break;
                    }
                    if (CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId) == false)
                    {
                        break;
                    }
                    if (GetVersionsOfFile(listVersionsResponses, folderObject, s3Object, awss3Client, ref totalVersions, strProjectGuid, strJobGuid, sessionId, ref strErrMsg) == false)
                    {
                        if (strErrMsg == "No Internet")
                        {
                            listVersionsResponses.Clear();
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                            CReadWriteJobStatus objReadWriteProgressStatus = new CReadWriteJobStatus();
                            objReadWriteProgressStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (NetworkInterface.GetIsNetworkAvailable() == false && m_CancellationTokenSource.IsCancellationRequested == false)
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                            WriteErrorLog(new Exception("Internet Avialble"), strProjectGuid, strJobGuid, sessionId.ToString());
                            objReadWriteProgressStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            retryCountForAllVersionsAndDownload++; ;
                            isGetAllVersionsOfFileRetryNeeded = true;
                        }
                        else
                        {
                            retryCountForAllVersionsAndDownload++;
                            isGetAllVersionsOfFileRetryNeeded = true;
                        }
                        string errorMsg = "Error while getting Versions of File " + cloudDestination.GetDestinationPath() + "/" + fileName + string.Format(" And Error is {0} retry Count {1}", strErrMsg, retryCountForAllVersionsAndDownload);
                        WriteErrorLog(new Exception(errorMsg), strProjectGuid, strJobGuid, sessionId.ToString());
                        System.Threading.Thread.Sleep(timeoutForGetVersionOfFile);
                        timeoutForGetVersionOfFile = timeoutForGetVersionOfFile * 2;
                    }
                    else
                    {
                        isGetAllVersionsOfFileRetryNeeded = false;
                    }

                } while ((retryCountForAllVersionsAndDownload <= 3) & isGetAllVersionsOfFileRetryNeeded == true);

                if (retryCountForAllVersionsAndDownload >= 4 || m_CancellationTokenSource.IsCancellationRequested == true)
                {
                    string errorMsg = "Error while getting Versions of File " + cloudDestination.GetDestinationPath() + "/" + fileName + " in all Retries";
                    WriteErrorLog(new Exception(errorMsg), strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }

                int count = 0;

                count = (totalVersions - GetNumberOfDeletedVersions(listVersionsResponses, strProjectGuid, strJobGuid, sessionId));

                foreach (ListVersionsResponse response in listVersionsResponses)
                {
                    if(bIsLicesneLimitExceed)
                    {
                        break;
                    }
                    if (CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId) == false)
                    {
                        break;
                    }
                    // Stops once the N versions are used up or no non-deleted version is left; an
                    // N of 0 downloads nothing.
                    if(numberOfRecentVersions == 0 || count == 0)
                    {
                        break;
                    }
                    List<Amazon.S3.Model.S3ObjectVersion> s3ObjectVersions = response.Versions;
                    // Only the first min(count, N) entries of the page are reversed. Example: page
                    // [v5, v4, v3, v2, v1], N = 2, count = 5 → Reverse(0, 2) gives [v4, v5, v3,
                    // …]; v4 and v5 are downloaded, then N reaches 0. With [marker, v3, v2] and N
                    // = 1, nothing moves, the marker is skipped and v3 is downloaded.
                    if (count < numberOfRecentVersions)
                    {
                        s3ObjectVersions.Reverse(0, count);
                    }
                    else
                    {
                        s3ObjectVersions.Reverse(0, numberOfRecentVersions);
                    }

                    foreach (S3ObjectVersion s3ObjectVersion in s3ObjectVersions)
                    {
                        if (CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId) == false || numberOfRecentVersions == 0 || count == 0)
                        {
                            break;
                        }
                        if (s3ObjectVersion.IsDeleteMarker == false)
                        {
                            ICloudDestination cloudDestinationTemp = new CCloudDestination();
                            cloudDestinationTemp.SetCloudCredential(cloudDestination.GetCloudCredential());
                            cloudDestinationTemp.SetCloudObject(cloudDestination.GetCloudObject());
                            cloudDestinationTemp.SetDetinationType(cloudDestination.GetDestinationType());
                            string fileNameTemp = fileName;
                            Validator objValidator = new Validator();
                            objValidator.ReplaceInvalidChar(ref fileNameTemp, "*:?<>|\\/\"");
                            if (CheckFilter(cFilterInfo,s3ObjectVersion.LastModified, Path.GetExtension(fileNameTemp), strProjectGuid, strJobGuid, sessionId))
                            {
                                cloudDestinationTemp.SetDestinationPath(cloudDestination.GetDestinationPath() + "/" + fileName);
                                if (DownloadFile(folderObject, s3Object, fileNameTemp, cloudDestinationTemp, awss3Client, s3ObjectVersion.VersionId, s3ObjectVersion.Size, cFilterInfo, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot,licenseValidator,cSessionInfo) == false)
                                {
                                    return false;
                                }
                            }
                            // Decremented even when the filter rejects the version, so a
                            // filtered-out version still takes one of the N slots.
                            count--;
                            numberOfRecentVersions--;
                        }
                    }
                }
                
            }
            catch (Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }
        /// <summary>
        /// Counts delete markers across all pages; on an exception, the count reached so far is
        /// returned.
        /// </summary>
        int GetNumberOfDeletedVersions(List<Amazon.S3.Model.ListVersionsResponse> listVersionsResponses, string strProjectGuid, string strJobGuid, int sessionId)
        {
            int count = 0;
            try
            {
                foreach (ListVersionsResponse response in listVersionsResponses)
                {
                    foreach (S3ObjectVersion s3ObjectVersion in response.Versions)
                    {

                        if (s3ObjectVersion.IsDeleteMarker == true)
                        {
                            count++;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return count;
        }
        /// <summary>
        /// Returns whether a file passes the date and file-type filters; with neither check on,
        /// every file passes. Any exception is logged and the file is let through.
        /// </summary>
        bool CheckFilter(IMigrationFilter cFilterInfo, DateTime fileModificationDate, string fileExtension,string strProjectGuid, string strJobGuid, int sessionId)
        {
            try
            {
                if (cFilterInfo.GetDateModificationCheck())
                {
                    // Both ends are inclusive: a time equal to the start or the end date passes.
                    if (fileModificationDate < cFilterInfo.GetStartDate() || fileModificationDate > cFilterInfo.GetEndDate())
                    {
                        return false;
                    }
                }
                if (cFilterInfo.GetFileTypeCheck())
                {
                    // A non-empty include list takes precedence; the exclude list is used only
                    // when the include list is empty.
                    if (cFilterInfo.GetIncludeFileType() != "")
                    {
                        // Entries are split on ',' and each is reduced with Path.GetExtension,
                        // then compared ignoring case. ".JPG", "*.jpg" and "a.jpg" all match
                        // ".jpg", while "jpg" yields "" and matches only names without an
                        // extension.
                        string[] fileTypes = cFilterInfo.GetIncludeFileType().Split(',');
                        bool check = false;
                        foreach (string fileType in fileTypes)
                        {
                            if (Path.GetExtension(fileType).ToLower() == fileExtension.ToLower())
                            {
                                check = true;
                            }
                        }
                        return check;
                    }
                    else
                    {
                        string[] fileTypes = cFilterInfo.GetExcludeFileType().Split(',');
                        foreach (string fileType in fileTypes)
                        {
                            if (Path.GetExtension(fileType).ToLower() == fileExtension.ToLower())
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }
        /// <summary>
        /// Downloads one object or version to a temp file, uploads it, and records the result.
        /// Returns false only when the license has no storage left for the file, which also sets
        /// the run-wide stop flag. Every other outcome, including an exception, returns true, with
        /// failures recorded in the counters, summary and log.
        /// </summary>
        bool DownloadFile(CS3Object folderObject, Amazon.S3.Model.S3Object s3Object, string fileName, ICloudDestination cloudDestination, AmazonS3Client awss3Client, string versionId, long fileSize, IMigrationFilter cFilterInfo, string strProjectId, string strJobId, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            try
            {
                // The temp file sits directly in the job's temp folder under the file name.
                string destinationPath = Path.Combine(m_strTempDirectoryPath, fileName); 

                CReadWriteProgressStatus objReadWriteProgressStatus = new CReadWriteProgressStatus();
                objReadWriteProgressStatus.WriteOrUpdateJobStatus("Processing File from " + folderObject.GetPath() + "/" + fileName + " to" + cloudDestination.GetDestinationPath(), strProjectId, strJobId);
                CurrentProcessedFileDetail fileDetailForCurrentProcessing = new CurrentProcessedFileDetail();
                fileDetailForCurrentProcessing.FilePath = cloudDestination.GetDestinationPath();
                fileDetailForCurrentProcessing.FileName = cloudDestination.GetDestinationPath().Substring(cloudDestination.GetDestinationPath().LastIndexOf('/') + 1);
                fileDetailForCurrentProcessing.FileSize = fileSize.ToString();
                fileDetailForCurrentProcessing.ProcessedSizeRead = "0";
                fileDetailForCurrentProcessing.ProcessedSizeWrite = "0";

                new CReadWriteCurrentProcessingDetails().AddFileDetail(fileDetailForCurrentProcessing, strProjectId, strJobId);

                CFileDetail fileDetailObj = new CFileDetail();
                fileDetailObj.SourceFileName = folderObject.GetPath() + Path.DirectorySeparatorChar + fileName;
                fileDetailObj.DestinationFileName = cloudDestination.GetDestinationPath();
                fileDetailObj.Status = "Processing";
                fileDetailObj.ErrorDetail = "";
                fileDetailObj.FileId = cloudDestination.GetDestinationPath();

                CReadWriteBackupLog readWriteBackupLog = new CReadWriteBackupLog();
                // The Processing entry is added only when no entry exists for this path, so it
                // does not overwrite an earlier result for the same destination path.
                lock (lockFilesDetails)
                {
                    if (strBackupLogWriteOrNot == "1" && m_FilesDetails.ContainsKey(cloudDestination.GetDestinationPath()) == false)
                    {
                        m_FilesDetails.Add(cloudDestination.GetDestinationPath(), fileDetailObj);
                    }
                }


                // Storage is checked before any download, and added only after a successful
                // upload.
                if (licenseValidator.CheckStorageLeft(fileSize))
                {

                    string strErrMsg = string.Empty;

                    bool isDownlaodSucessfull = false;

                    bool isUploadSucessful = false;

                    // Windows paths of 260 characters or more get the extended-length prefix \\?\
                    // so file APIs accept them; the Contains check keeps it from being added
                    // twice.
                    if (destinationPath.Length >= 260 && Path.DirectorySeparatorChar == '\\' && !destinationPath.Contains("\\\\?\\"))
                    {
                        destinationPath = "\\\\?\\" + destinationPath;
                    }

                    // A zero-length object is written as an empty file without any request to S3.
                    if (fileSize == 0)
                    {
                        File.Create(destinationPath).Close();
                        isDownlaodSucessfull = true;
                    }
                    else
                    {
                        int finalFileDownloadRetry = 0;
                        // Up to five attempts, each retrying internally in FinalFileDownload.
                        // Processed sizes are reset to 0 before every attempt. A cancel ends the
                        // loop with the download marked unsuccessful.
                        for (int retryCountforFileDwonloadIteration = 0; retryCountforFileDwonloadIteration < 5; retryCountforFileDwonloadIteration++)
                        {
                            new CReadWriteCurrentProcessingDetails().UpdateFileDetail(cloudDestination.GetDestinationPath(), "0", "0", strProjectId, strJobId,true);
                            strErrMsg = string.Empty;
                            // The path handed to the pause check starts at the last '/':
                            // "backup/b1/a.txt" gives "/a.txt".
                            if(CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath().Substring(cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjectId, strJobId, sessionId) == false)
                            {
                                break;
                            }
                            strErrMsg = string.Empty;
                            if (FinalFileDownload(folderObject, s3Object, cloudDestination, awss3Client, versionId, fileSize, cFilterInfo, ref strErrMsg, strProjectId, strJobId, sessionId, destinationPath) == false)
                            {
                                finalFileDownloadRetry++;
                                WriteErrorLog(new Exception("File \"" + destinationPath + "\" Failed to Download FinalFileDownload() " + string.Format("with retry {0}", (retryCountforFileDwonloadIteration + 1))), strProjectId, strJobId, sessionId.ToString());                               
                            }
                            else
                            {
                                isDownlaodSucessfull = true;
                                break;
                            }
                        }
                    }
                  
                    if (isDownlaodSucessfull)
                    {
                        // The counter starts at 1 and the loop runs while it is below 5, so there
                        // are at most four upload attempts; failures move it to 2, 3, 4 and 5.
                        int retryCountForFileUpload = 1;
                        bool isFileUploadRetryNeeded = false;
                        // A new implementation per file. For a destination type other than AWS S3
                        // or Azure it is null, and CreateFile then throws into the outer catch.
                        ICloudDestinationImplementation destinationImplementationClass = GetDestinationImplementationClass(strProjectId, strJobId, sessionId.ToString(),cloudDestination);
                        do
                        {
                            if (CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath().Substring(cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjectId, strJobId, sessionId) == false)
                            {
                                break;
                            }
                            else
                            {
                                // Before each upload attempt, marks the read side complete (the
                                // full size) and the write side at 0.
                                new CReadWriteCurrentProcessingDetails().UpdateFileDetail(cloudDestination.GetDestinationPath(), fileSize.ToString(), "0", strProjectId, strJobId,true);
                                strErrMsg = "";
                                // bIsPausedNotVolatile is passed by ref, so the upload sees pauses
                                // set by Tracker while it runs, and the cancellation source lets
                                // it stop on cancel. A non-null result means the file reached the
                                // destination.
                                if (destinationImplementationClass.CreateFile(cloudDestination.GetDestinationPath(), cloudDestination.GetCloudObject(), destinationPath, (CMigrationFilter)cFilterInfo, ref strErrMsg, strProjectId, strJobId, sessionId.ToString(), ref bIsPausedNotVolatile, m_CancellationTokenSource) != null)
                                {
                                    if(File.Exists(destinationPath))
                                    {
                                        File.Delete(destinationPath);
                                    }
                                    isUploadSucessful = true;
                                    isFileUploadRetryNeeded = false;                                  
                                }
                                else
                                {
                                    WriteErrorLog(new Exception("File \"" + cloudDestination.GetDestinationPath() + "\" Failed to Upload CreateFile() " + string.Format("with retry {0}", retryCountForFileUpload)), strProjectId, strJobId, sessionId.ToString());
                                    isFileUploadRetryNeeded = true;
                                    retryCountForFileUpload++;
                                }
                            }
                        } while ((retryCountForFileUpload < 5) & isFileUploadRetryNeeded == true);
                        // After four failed uploads, the temp file is removed here.
                        if (retryCountForFileUpload >=5 && File.Exists(destinationPath))
                        {
                           File.Delete(destinationPath);
                        }
                    }

                    // Either step failed or the job was cancelled. Both cases drop the file's
                    // current-processing entry and pass 1 as the folder's processed count. Only a
                    // non-cancelled failure is counted and logged as Failed with strErrMsg; a
                    // cancelled file is logged as aborted with zero counts.
                    if (isDownlaodSucessfull == false || isUploadSucessful == false)
                    {
                        CReadWriteCurrentProcessingDetails objCReadWriteCurrentProcessingDetails = new CReadWriteCurrentProcessingDetails();
                        objCReadWriteCurrentProcessingDetails.RemoveFileDetail(cloudDestination.GetDestinationPath(), strProjectId, strJobId);
                        CurrentProcessedFolderDetail folderDetailForCurrentProcessingDelete = new CurrentProcessedFolderDetail();
                        folderDetailForCurrentProcessingDelete.FolderPath = cloudDestination.GetDestinationPath().Substring(0, cloudDestination.GetDestinationPath().LastIndexOf('/'));
                        folderDetailForCurrentProcessingDelete.TotalFileCount = "1";
                        folderDetailForCurrentProcessingDelete.ProcessedFileCount = "1";
                        objCReadWriteCurrentProcessingDetails.UpdateFolderDetail(folderDetailForCurrentProcessingDelete, strProjectId, strJobId);
                        if (m_CancellationTokenSource.IsCancellationRequested == false)
                        {
                            lock (lockSessionInfo)
                            {
                                 cSessionInfo.lTotalFileCount++;
                            }
                            lFailedFileCount++;
                            UpdateFileDetailAndFolderDetail(folderObject, fileName, cloudDestination.GetDestinationPath(), "Failed", "0", "1", strProjectId, strJobId, sessionId, strErrMsg, strBackupLogWriteOrNot);
                            if (File.Exists(destinationPath))
                            {
                                File.Delete(destinationPath);
                            }
                        }
                        else
                        {
                            UpdateFileDetailAndFolderDetail(folderObject, fileName, cloudDestination.GetDestinationPath(), "Aborted by User", "0", "0", strProjectId, strJobId, sessionId, null, strBackupLogWriteOrNot);
                            if (File.Exists(destinationPath))
                            {
                                File.Delete(destinationPath);
                            }
                        }
                    }
                    else
                    {
                        CReadWriteCurrentProcessingDetails objCReadWriteCurrentProcessingDetails = new CReadWriteCurrentProcessingDetails();
                        objCReadWriteCurrentProcessingDetails.RemoveFileDetail(cloudDestination.GetDestinationPath(), strProjectId, strJobId);
                        CurrentProcessedFolderDetail folderDetailForCurrentProcessingDelete = new CurrentProcessedFolderDetail();
                        folderDetailForCurrentProcessingDelete.FolderPath = cloudDestination.GetDestinationPath().Substring(0, cloudDestination.GetDestinationPath().LastIndexOf('/'));
                        folderDetailForCurrentProcessingDelete.TotalFileCount = "1";
                        folderDetailForCurrentProcessingDelete.ProcessedFileCount = "1";
                        objCReadWriteCurrentProcessingDetails.UpdateFolderDetail(folderDetailForCurrentProcessingDelete, strProjectId, strJobId);
                        // The folder total is raised before UpdateFileDetailAndFolderDetail reads
                        // it, so the summary written for this file already includes its size.
                        lock (lockTotalbackupInFolder)
                        {
                            lTotalBackpSize = lTotalBackpSize + fileSize;
                        }
                        lock (lockSessionInfo)
                        {
                            cSessionInfo.lTotalSuccessFileCount++;
                            cSessionInfo.lTotalBackupSize = cSessionInfo.lTotalBackupSize + fileSize;
                        }
                        lSuccessFileCount++;
                        UpdateFileDetailAndFolderDetail(folderObject, fileName, cloudDestination.GetDestinationPath(), "Success", "1", "0", strProjectId, strJobId, sessionId, null, strBackupLogWriteOrNot);
                        // Storage is charged only after a successful upload; failed and cancelled
                        // files use none.
                        licenseValidator.AddStorage(fileSize);
                        if (File.Exists(destinationPath))
                        {
                            File.Delete(destinationPath);
                        }
                    }
                   
                }
                else
                {
                  
                    // Stops the run: the flag ends every loop that checks it, and the folder (the
                    // destination path cut at its last '/') is marked "License Limit Exceeded".
                    m_strErrMsg = "License Limit Exceeded";
                    bIsLicesneLimitExceed = true;
                    CReadWriteBackupSummary objReadWriteBackupSummary = new CReadWriteBackupSummary();
                    objReadWriteBackupSummary.UpdateFolderStatus(cloudDestination.GetDestinationPath().Substring(0, cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjectId, strJobId, sessionId.ToString(), "License Limit Exceeded", DateTime.Now.ToString());
                    WriteErrorLog(new Exception("License Limit Exceeded"), strProjectId, strJobId, sessionId.ToString());                
                    return false;
                }
            }
            catch (Exception exception)
            {
                // An unexpected exception is logged but not counted as a failed file, and
                // returning true lets the page continue.
                WriteErrorLog(exception, strProjectId, strJobId, sessionId.ToString());
            }
            return true;
        }

        /// <summary>
        /// Writes the object or version into the temp file at destinationPath. Objects under
        /// 52428800 bytes (50 × 1024 × 1024) are fetched with one ranged request, larger ones in
        /// consecutive ranges of that size. On final failure or cancel, the temp file is deleted,
        /// rstrErrMsg is set and false is returned.
        /// </summary>
        bool FinalFileDownload(CS3Object folderObject, Amazon.S3.Model.S3Object s3Object, ICloudDestination cloudDestination, AmazonS3Client awss3Client, string versionId, long fileSize, IMigrationFilter cFilterInfo, ref string rstrErrMsg,string strProjectId, string strJobId, int sessionId, string destinationPath)
        {
            try
            {
                long maximumFileSize = 52428800;

                // Holds the wait in milliseconds between attempts: 5000, doubled after each
                // failure (5, 10, 20, 40 s). In the chunked branch it is not reset between ranges,
                // so the waits keep growing over the whole file.
                int retryCountForGetAndCopyStream = 5000;

                if(fileSize < maximumFileSize)
                {
                    int retryCountForGetAndCopyStreamIteration = 0;
                    bool isRetryNeeded = false;
                    string strErrMsg = "";
                    // FileMode.Append opens or creates the file positioned at its end. That
                    // position is saved and restored before each attempt, so a retry overwrites
                    // whatever a failed attempt wrote.
                    using (FileStream fileStream = new FileStream(destinationPath, FileMode.Append))
                    {
                        long filePositionForWrite = fileStream.Position;
                        do
                        {
                            if (CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath().Substring(cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjectId, strJobId, sessionId) == false)
                            {
                                break;
                            }
                            else
                            {
                                fileStream.Position = filePositionForWrite;
                                // Requests range 0..fileSize. HTTP ranges are inclusive, and an
                                // end past the last byte is served up to the last byte, so the
                                // whole object arrives in one response.
                                if (GetAndCopyStream(folderObject, s3Object, 0, fileSize, versionId, awss3Client, ref strErrMsg, strProjectId, fileStream, strJobId, sessionId.ToString(),cFilterInfo, fileStream.Position, destinationPath, cloudDestination) == false)
                                {
                                    // When the network is down, this thread checks every second
                                    // until the network returns or the job is cancelled; the
                                    // attempt is still counted.
                                    if (strErrMsg == "No Internet")
                                    {
                                        WriteErrorLog(new Exception("No Internet"), strProjectId, strJobId, sessionId.ToString());
                                        CReadWriteJobStatus objReadWriteProgressStatus = new CReadWriteJobStatus();
                                        objReadWriteProgressStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectId, strJobId);
                                        while (m_CancellationTokenSource.IsCancellationRequested == false)
                                        {
                                            System.Threading.Thread.Sleep(1000);
                                            if (NetworkInterface.GetIsNetworkAvailable() == true)
                                            {
                                                break;
                                            }
                                        }
                                        WriteErrorLog(new Exception("Internet Avilable"), strProjectId, strJobId, sessionId.ToString());
                                        objReadWriteProgressStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectId, strJobId);
                                    }
                                    WriteErrorLog(new Exception("Error While Getting Stream or Copying Stream  to File " + destinationPath + " from 0 to" + string.Format(" {0} and Retry count {1}", fileSize, retryCountForGetAndCopyStreamIteration)), strProjectId, strJobId, sessionId.ToString());
                                    retryCountForGetAndCopyStreamIteration++;
                                    isRetryNeeded = true;
                                    System.Threading.Thread.Sleep(retryCountForGetAndCopyStream);
                                    retryCountForGetAndCopyStream = retryCountForGetAndCopyStream * 2;
                                }
                                else
                                {
                                    break;
                                }
                            }

                        } while ((retryCountForGetAndCopyStreamIteration <= 3) & isRetryNeeded == true);
                    }
                        // Gives up after four failed attempts or on cancel. The check runs after
                        // the using block, so the FileStream is closed before the file is deleted.
                        if (((retryCountForGetAndCopyStreamIteration  < 4) && m_CancellationTokenSource.IsCancellationRequested == false) == false)
                        {
                            rstrErrMsg = string.Format("Error While Getting Stream or Copying Stream  in All Retries from 0 to {0} And File {1}", fileSize, destinationPath);
                            if(File.Exists(destinationPath))
                            {
                                File.Delete(destinationPath);
                            }
                            return false;
                        }                   
                }
                else
                {
                    bool isChunkFailed = false;
                    long startOffset = 0;
                    // Trace for 125829120 bytes: the ranges are 0–52428800, then
                    // 52428801–104857600, then 104857601–125829120. The last end equals fileSize,
                    // so the loop stops after the third range. Each start is one past the previous
                    // inclusive end, so no byte is fetched twice.
                    long endOffset = maximumFileSize;
                    int fileRequestCountfoHTTP = 0;
                    using (FileStream fileStream = new FileStream(destinationPath, FileMode.Append))
                    {
                        do
                        {
                            if(CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath().Substring(cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjectId, strJobId, sessionId) == false)
                            {
                                break;
                            }
                            // Each range gets its own attempt count of up to four attempts, each
                            // restarting from the position where the range began.
                            int retryCountForGetAndCopyStreamIteration = 0;
                            bool isRetryNeeded = false;
                            long filePositionForWrite = fileStream.Position;
                            do
                            {
                                if (CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath().Substring(cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjectId, strJobId, sessionId) == false)
                                {
                                    break;
                                }
                                else
                                {
                                    string strErrMsg = "";
                                    fileStream.Position = filePositionForWrite;
                                    if (GetAndCopyStream(folderObject, s3Object, startOffset, endOffset, versionId, awss3Client, ref strErrMsg, strProjectId, fileStream, strJobId, sessionId.ToString(), cFilterInfo, fileStream.Position, destinationPath,cloudDestination) == false)
                                    {
                                        if (strErrMsg == "No Internet")
                                        {
                                            WriteErrorLog(new Exception("No Internet"), strProjectId, strJobId, sessionId.ToString());
                                            CReadWriteJobStatus objReadWriteProgressStatus = new CReadWriteJobStatus();
                                            objReadWriteProgressStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectId, strJobId);
                                            while (m_CancellationTokenSource.IsCancellationRequested == false)
                                            {
                                                System.Threading.Thread.Sleep(1000);
                                                if (NetworkInterface.GetIsNetworkAvailable() == true)
                                                {
                                                    break;
                                                }
                                            }
                                            WriteErrorLog(new Exception("Internet Avilable"), strProjectId, strJobId, sessionId.ToString());
                                            objReadWriteProgressStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectId, strJobId);
                                        }
                                        WriteErrorLog(new Exception("Error While Getting Stream or Copying Stream  " + string.Format("to File {0} from {1} to {2} and", destinationPath, startOffset, endOffset) + string.Format("Retry count {0}", retryCountForGetAndCopyStreamIteration)), strProjectId, strJobId, sessionId.ToString());
                                        retryCountForGetAndCopyStreamIteration++;
                                        isRetryNeeded = true;
                                        System.Threading.Thread.Sleep(retryCountForGetAndCopyStream);
                                        retryCountForGetAndCopyStream = retryCountForGetAndCopyStream * 2;
                                    }
                                    else
                                    {
                                        CReadWriteCurrentProcessingDetails objCReadWriteCurrentProcessingDetails = new CReadWriteCurrentProcessingDetails();
                                        // Reports the range's length, end − start + 1, to the
                                        // current-processing details.
                                        objCReadWriteCurrentProcessingDetails.UpdateFileDetail(cloudDestination.GetDestinationPath(), (endOffset - startOffset + 1).ToString(), "0", strProjectId, strJobId,false);
                                        break;
                                    }
                                } 
                            } while ((retryCountForGetAndCopyStreamIteration <= 3) & isRetryNeeded == true);

                            // A chunk that fails in all retries stops the download. The error
                            // message is set, but nothing is returned yet; see the check
                            // after the loop.
                            if (((retryCountForGetAndCopyStreamIteration < 4) && m_CancellationTokenSource.IsCancellationRequested == false) == false)
                            {
                                rstrErrMsg = "Error While Getting Stream or Copying Stream  in All Retries " + string.Format("from {0} to {1} And File {2}", startOffset, endOffset, destinationPath);
                                isChunkFailed = retryCountForGetAndCopyStreamIteration >= 4;
                                break;
                            }
                            else
                            {
                                // The range just written ended at fileSize, so the whole object is
                                // now in the file.
                                if (endOffset == fileSize )
                                {
                                  break;
                                }
                            }
                          
                            fileRequestCountfoHTTP++;
                            startOffset = endOffset + 1;
                            // The next end advances by at most 52428800 and is clamped to fileSize
                            // when less than a full range remains.
                            if (fileSize - endOffset < maximumFileSize)
                            {
                                endOffset = endOffset + (fileSize - endOffset);
                            }
                            else
                            {
                                endOffset = endOffset + maximumFileSize;
                            }
                        } while (endOffset <= fileSize);
                    }
                    // Cancelling before the last range deletes the partial file and returns false.
                    // A range that fails in all retries does the same.
                    if(isChunkFailed || (m_CancellationTokenSource.IsCancellationRequested == true&& endOffset != fileSize))
                    {
                        if (File.Exists(destinationPath))
                        {
                            File.Delete(destinationPath);
                        }
                        return false;
                    }
                }                    
            }
            catch (Exception exception)
            {
                // The FileStream is already closed when the catch runs, so the partial file can be
                // deleted. Inner exception messages are appended for the caller's log entry.
                if (File.Exists(destinationPath))
                {
                    File.Delete(destinationPath);
                }
                rstrErrMsg = exception.Message;
                Exception innerException = exception.InnerException;
                while (innerException != null)
                {
                    rstrErrMsg = rstrErrMsg + "  " + innerException.Message;
                    innerException = innerException.InnerException;
                }
                WriteErrorLog(exception, strProjectId, strJobId, sessionId.ToString());
                return false;
            }
            return true;
        }
       /// <summary>
       /// Records one file's result in the pending backup log and in its folder's summary row. The
       /// folder is found by cutting the destination path at its last '/': "backup/b1/docs/a.txt"
       /// updates "backup/b1/docs", the FolderId written when the folder started.
       /// </summary>
       void UpdateFileDetailAndFolderDetail(CS3Object folderObject, string fileName, string destinationPath, string fileStatus, string successFileCount, string failFileCount, string strProjectGuid, string strJobGuid, int sessionID,string errorDetail,string strBackupLogWriteOrNot)
        {
            try
            {
                CReadWriteBackupLog objReadWriteBackupLog = new CReadWriteBackupLog();
                CFileDetail fileDetailObj = new CFileDetail();
                fileDetailObj.SourceFileName = folderObject.GetPath() + Path.DirectorySeparatorChar + fileName;
                fileDetailObj.DestinationFileName = destinationPath;
                fileDetailObj.Status = fileStatus;
                fileDetailObj.ErrorDetail = errorDetail;
                fileDetailObj.FileId = destinationPath;
               
                // Log entries are kept only when the log is enabled ("1"). The dictionary is
                // written and cleared when it holds exactly 5000 entries; the remainder is written
                // when the folder ends.
                if (strBackupLogWriteOrNot == "1")
                {
                    lock (lockFilesDetails)
                    {
                        // The indexer replaces the Processing entry added by DownloadFile with the
                        // final status for the same path.
                        m_FilesDetails[destinationPath] = fileDetailObj;

                        if (m_FilesDetails.Count == 5000)
                        {
                            objReadWriteBackupLog.WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionID.ToString());
                            m_FilesDetails.Clear();
                        }
                    }
                }
                CReadWriteBackupSummary readWriteBackupSummary = new CReadWriteBackupSummary();
                CErrorDetail error;
                // A null errorDetail means no error entry. An empty string still creates one, with
                // empty info.
                if (errorDetail != null)
                {
                    error = new CErrorDetail();
                    error.FileName = Path.GetFileName(fileDetailObj.SourceFileName);
                    error.ErrorInfo = fileDetailObj.ErrorDetail;
                }
                else
                {
                    error = null;
                }
                // The size sent is the folder's running total so far, not the size of this file.
                long lBackupSize = 0;
                lock (lockTotalbackupInFolder)
                {
                    lBackupSize = lTotalBackpSize;
                }
                readWriteBackupSummary.UpdateFolderDetail(successFileCount, failFileCount, error, destinationPath.Substring(0, destinationPath.LastIndexOf('/')), strProjectGuid, strJobGuid, sessionID.ToString(),lBackupSize.ToString());
            }
            catch (Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, sessionID.ToString());
            }
        }
        /// <summary>
        /// Called before each unit of work. Returns false only when the job is cancelled. Otherwise
        /// it returns true, first blocking for as long as the job is paused. Pausing marks the
        /// given folder and the session Paused, and resuming sets them back to Processing and
        /// Running.
        /// </summary>
        bool CheckCancellationAndPauseStatus(string strDestinationPath, string strProjectGuid, string strJobGuid, int sessionId)
        {
            try
            {
                if (m_CancellationTokenSource.IsCancellationRequested == true)
                {
                    m_strErrMsg = "Aborted By User";
                    return false;
                }
                if (bIsPaused == true)
                {
                    new CReadWriteBackupSummary().UpdateFolderStatus(strDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Paused", "");
                    new CReadWriteJobHistory().UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Paused");
                    while (bIsPaused == true && m_CancellationTokenSource.IsCancellationRequested == false)
                    {
                        // Polls every two seconds; Tracker clears bIsPaused when the stored state
                        // becomes Resuming.
                        System.Threading.Thread.Sleep(2000);
                    }
                    if (m_CancellationTokenSource.IsCancellationRequested == false)
                    {
                        new CReadWriteJobHistory().UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Running");
                        new CReadWriteBackupSummary().UpdateFolderStatus(strDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Processing", "");
                    }

                }
            }
            catch (Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }
        /// <summary>
        /// Logs an exception, with the messages of all its inner exceptions appended, followed by
        /// the outer stack trace. The caller attributes fill in the calling file, member and line
        /// without the caller passing them.
        /// </summary>
        void WriteErrorLog(Exception exception, string strProjectGuid, string strJobGuid,string strSessionId, [System.Runtime.CompilerServices.CallerFilePath] string file = "", [System.Runtime.CompilerServices.CallerMemberName] string member = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            try
            {
                string strMessage = exception.Message;
                Exception tempException = exception;
                // exception walks down the inner chain, while tempException keeps the outer
                // exception for its stack trace.
                while (exception.InnerException != null)
                {
                    strMessage = strMessage + exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                strMessage = strMessage + "StackTrace" + tempException.StackTrace;

                // Serializes calls to the shared logger from the download tasks, the listing task
                // and the timer threads.
                lock (lockErrorLogFile)
                {
                    CLogger.GetInstance().WriteErrorLog(strMessage, strProjectGuid, strJobGuid, strSessionId, file, member, line);
                }
            }
            catch (Exception ex)
            {
                // If logging itself throws, the failure is written to the trace output instead.
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }
        /// <summary>
        /// Fetches one page of ListObjectsV2 for the request's prefix. With Delimiter "/", S3
        /// returns objects directly under the prefix in S3Objects and groups deeper keys as
        /// CommonPrefixes. The objects are enqueued as one page and the prefixes pushed onto stack
        /// as Folder objects. On success it returns the next continuation token, null after the
        /// last page; on failure it returns false with the error text.
        /// </summary>
        bool GetFilesAndSubFoldersOfFOlder(ListObjectsV2Request objListObjectsV2Request,string strBucketName, AmazonS3Client amazonS3Client,ref string strContinuationToken, CS3Object folderObject, Stack<CS3Object> stack, ref string strErrMsg)
        { 
            try
            {
                ListObjectsV2Response response = amazonS3Client.ListObjectsV2Async(objListObjectsV2Request).Result;
                List<Amazon.S3.Model.S3Object> files = new List<Amazon.S3.Model.S3Object>();
                foreach (Amazon.S3.Model.S3Object obj in response.S3Objects)
                {
                    // Keys ending in '/' are treated as folders and not downloaded.
                    if (obj.Key[obj.Key.Length - 1] != '/')
                    {
                        files.Add(obj);
                    }
                }
                lock (lockQueue)
                {
                    queueS3Objects.Enqueue(files);
                }
                foreach (string prefix in response.CommonPrefixes)
                {
                    CS3Object bucketObject = new CS3Object();
                    // A subfolder's path is its full prefix, for example "docs/2020/". It inherits
                    // the parent's check state, so the recursion keeps the same mode.
                    bucketObject.SetId(strBucketName + "/" + prefix);
                    bucketObject.SetName(prefix);
                    bucketObject.SetPath(prefix);
                    bucketObject.SetSize(0);
                    bucketObject.SetTypeString("Folder");
                    bucketObject.SetBucketName(strBucketName);
                    bucketObject.SetCheckState(folderObject.GetCheckState());
                    stack.Push(bucketObject);
                }
                strContinuationToken = response.NextContinuationToken;
            }
            catch (Exception exception)
            {
                // Result blocks on the async call, so errors arrive wrapped; the inner messages
                // are appended so the underlying causes are included.
                strErrMsg = exception.Message;
                Exception tempException = exception;
                while (exception.InnerException != null)
                {
                    strErrMsg = strErrMsg + " " + exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                strErrMsg = strErrMsg + " " + tempException.StackTrace;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Starts one DownloadVersion task per object of a page and waits for all of them. Each
        /// task gets its own destination copy with the folder path, so DownloadVersion can append
        /// the file name without affecting other tasks. Returns true on every path; a license stop
        /// is carried by bIsLicesneLimitExceed.
        /// </summary>
        bool EnumrateAndDownloadFile(List<Amazon.S3.Model.S3Object> s3Objects,CS3Object folderObject,ICloudDestination cloudDestination, IMigrationFilter cFilterInfo,AmazonS3Client amazonS3Client, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot,ILicenseValidator licenseValidator,CSessionInfo cSessionInfo, string destinationPath)
        {
           try
            {
                List<Task> taskList = new List<Task>();
                foreach (Amazon.S3.Model.S3Object file in s3Objects)
                {
                    if(bIsLicesneLimitExceed)
                    {
                        break;
                    }
                    ICloudDestination cloudDestinationTemp = new CCloudDestination();
                    cloudDestinationTemp.SetCloudCredential(cloudDestination.GetCloudCredential());
                    cloudDestinationTemp.SetCloudObject(cloudDestination.GetCloudObject());
                    cloudDestinationTemp.SetDestinationPath(destinationPath);
                    cloudDestinationTemp.SetDetinationType(cloudDestination.GetDestinationType());
                    if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                    {
                        break;
                    }
                    // Takes a slot before starting the task, so this loop blocks while two
                    // downloads run; DownloadVersion gives the slot back.
                    m_SemaphoreForThreadControl.WaitOne();
                    taskList.Add(Task.Run(() => DownloadVersion(folderObject, file, cloudDestinationTemp, cFilterInfo, amazonS3Client, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot,licenseValidator,cSessionInfo)));
                }
                // The next page and the folder's final status start only after every file of this
                // page has been recorded. Tasks already started are awaited even after a break.
                Task.WhenAll(taskList).Wait();
            }
            catch (Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }
        /// <summary>
        /// Appends every page of versions whose key equals the object key, and adds their
        /// count to totalVersions. Returns false with strErrMsg = "No Internet" when the network is
        /// down at the time of the error; other errors are logged and also return false.
        /// </summary>
        bool GetVersionsOfFile(List<Amazon.S3.Model.ListVersionsResponse> listVersionsResponses,CS3Object folderObject,Amazon.S3.Model.S3Object s3Object,AmazonS3Client amazonS3Client,ref int totalVersions,string strProjectGuid, string strJobGuid, int sessionId,ref string strErrMsg)
        {
            try
            {
                // The Delimiter groups keys that have a further '/' after the key into common
                // prefixes, so they do not come back as versions.
                ListVersionsRequest listVersionsRequest = new ListVersionsRequest
                {
                    BucketName = folderObject.GetBucketName(),
                    Prefix = s3Object.Key,
                    Delimiter = "/"
                };

                ListVersionsResponse response = null;
                do
                {
                    response = amazonS3Client.ListVersionsAsync(listVersionsRequest).Result;
                    // Keeps only exact matches: with key "a.txt", versions of "a.txt.bak" are
                    // removed before counting.
                    response.Versions.RemoveAll(version => version.Key != s3Object.Key);
                    totalVersions = totalVersions + response.Versions.Count;
                    listVersionsResponses.Add(response);
                    // Both markers are needed to continue a truncated version listing at the next
                    // key and version.
                    listVersionsRequest.KeyMarker = response.NextKeyMarker;
                    listVersionsRequest.VersionIdMarker = response.NextVersionIdMarker;
                } while (response.IsTruncated);
            }
            catch (Exception exception)
            {
                if(NetworkInterface.GetIsNetworkAvailable() == false)
                {
                    strErrMsg = "No Internet";
                    return false;
                }
                WriteErrorLog(exception, strProjectGuid, strJobGuid, sessionId.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Issues one ranged GET, optionally for a specific version, and copies the body into
        /// fileStream starting at filePosition. A copy that does not finish is stopped and awaited,
        /// and false is returned so the caller retries with a new request. Returns false on a
        /// non-200/206 status, a null stream, an unfinished copy, cancel, or "No Internet".
        /// </summary>
        bool GetAndCopyStream(CS3Object folderObject, Amazon.S3.Model.S3Object s3Object, long startOffset,long endOffset , string versionId, AmazonS3Client amazonS3Client, ref string strErrMsg, string strProjectGuid, System.IO.FileStream fileStream, string strJobGuid, string sessionId, IMigrationFilter migrationFilter, long filePosition, string destinationPath, ICloudDestination cloudDestination)
        {
            try
            {
                GetObjectRequest objGetObjectRequest = new GetObjectRequest();
                objGetObjectRequest.BucketName = folderObject.GetBucketName();
                objGetObjectRequest.Key = s3Object.Key;

                bool isRetryNeeded = false;
                int retryCountForGetAndCopyStream = 0;

               
                // The range end is inclusive: (0, 52428800) asks for 52428801 bytes.
                objGetObjectRequest.ByteRange = new ByteRange(startOffset, endOffset);
               
                if (versionId != "")
                {
                    objGetObjectRequest.VersionId = versionId;
                }

                // The token lets a cancel abort the request; Result then throws and the catch
                // returns false.
                using (GetObjectResponse objGetObjectResponse = amazonS3Client.GetObjectAsync(objGetObjectRequest, m_CancellationTokenSource.Token).Result)
                {
                    // S3 answers a ranged GET with 206; 200 is accepted as well.
                    if (objGetObjectResponse.HttpStatusCode == HttpStatusCode.PartialContent || objGetObjectResponse.HttpStatusCode == HttpStatusCode.OK)
                    {
                        using (System.IO.Stream responseStream = objGetObjectResponse.ResponseStream)
                        {
                            if (responseStream != null)
                            {
                                do
                                {

                                    if (CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath().Substring(cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjectGuid, strJobGuid, Convert.ToInt32(sessionId)) == false)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        fileStream.Position = filePosition;
                                        if (responseStream.CanTimeout == true)
                                        {
                                            // The filter's time-out is in minutes: "5" sets a read
                                            // timeout of 300000 ms. The same value bounds the wait
                                            // on the copy below.
                                            responseStream.ReadTimeout = Convert.ToInt32(migrationFilter.GetTimeOut()) * 60 * 1000;
                                        }

                                        Task task = responseStream.CopyToAsync(fileStream);
                                        // If the token is cancelled during the wait, Wait throws
                                        // OperationCanceledException, which reaches the outer
                                        // catch.
                                        task.Wait(Convert.ToInt32(migrationFilter.GetTimeOut()) * 60 * 1000, m_CancellationTokenSource.Token);

                                        // The copy did not finish in time. Disposing the response
                                        // stream makes the pending copy fail, and waiting for it
                                        // ensures nothing writes to fileStream after this returns.
                                        // That matters because the caller rewinds the same stream
                                        // and retries.
                                        if (task.Status != TaskStatus.RanToCompletion && m_CancellationTokenSource.IsCancellationRequested == false)
                                        {
                                            WriteErrorLog(new Exception("Error While Copying Content to File from " + string.Format("{0} to {1} and", startOffset, endOffset) + string.Format("Retry count {0}", retryCountForGetAndCopyStream)), strProjectGuid, strJobGuid, sessionId);
                                            responseStream.Dispose();
                                            try
                                            {
                                                task.Wait();
                                            }
                                            catch (AggregateException)
                                            {
                                            }
                                            //check Internet Is Available or Not
                                            if (NetworkInterface.GetIsNetworkAvailable() == false)
                                            {
                                                strErrMsg = "No Internet";
                                                return false;
                                            }
                                            return false;
                                        }
                                    }

                                } while ((retryCountForGetAndCopyStream <= 3) & isRetryNeeded == true);
                                // Returns false whenever cancellation was requested, even if the
                                // copy itself finished.
                                if (retryCountForGetAndCopyStream >= 4 || m_CancellationTokenSource.IsCancellationRequested == true)
                                {
                                    WriteErrorLog(new Exception(string.Format("Error While Copying Content to File from {0} to {1} in", startOffset, endOffset) + "All Retries"), strProjectGuid, strJobGuid, sessionId);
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
                        WriteErrorLog(new Exception(" Response Received for Object " + destinationPath + " with status code" + string.Format(" {0}", objGetObjectResponse.HttpStatusCode)), strProjectGuid, strJobGuid, sessionId);
                        return false;
                    }
                }
            }
            catch (Exception exception)
            {
                // A network failure is reported as "No Internet" without logging, so the caller
                // can wait for the network; other errors are logged.
                if (NetworkInterface.GetIsNetworkAvailable() == false)
                {
                    strErrMsg = "No Internet";
                    return false;
                }
                WriteErrorLog(exception, strProjectGuid, strJobGuid, sessionId);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Runs on the listing task, feeding the queue page by page until the last page or a
        /// cancel. Each page gets retries with growing waits. The outcome is published through
        /// m_taskStatus: Failed when the first page cannot be read, PartiallyComplete when a later
        /// page cannot.
        /// </summary>
        public void GetFilesAndFolders(string strBucketName,string prefix,  AmazonS3Client amazonS3Client,string strProjectGuid, string strJobGuid, int sessionId, CS3Object folderObject, Stack<CS3Object> stack,string destinationPath)
        {
            try
            { 
                bool isRetryNeeded = false;
                // Attempt counter starting at 1 and not reset between pages; retries continue
                // while it is below 5. Trace: failures raise it to 2, 3, 4 and 5, with waits of 5,
                // 10, 20 and 40 s, and then the page is given up.
                int retryCountForGetFilesAndFolders = 1;
                string strContinuationToken = null;
                int pageCount = 0;
                int timeoutForGetAndCopyStream = 5000;
                
                ListObjectsV2Request listObjectsV2Request = new ListObjectsV2Request()
                {
                    BucketName = strBucketName,
                    Prefix = prefix,
                    Delimiter = "/"
                };
                do
                {
                    if (m_CancellationTokenSource.IsCancellationRequested == true)
                    {
                        break;
                    }
                    do
                    {
                        if (m_CancellationTokenSource.IsCancellationRequested == true)
                        {
                            break;
                        }
                        string strErrMsg = "";
                        if (GetFilesAndSubFoldersOfFOlder(listObjectsV2Request, strBucketName, amazonS3Client,ref strContinuationToken,folderObject,stack,ref strErrMsg) == false)
                        {
                            // When the network is down, the job shows NoInternet and the task
                            // polls every second until the network returns, before the attempt is
                            // counted.
                            if (NetworkInterface.GetIsNetworkAvailable() == false)
                            {
                                WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                                CReadWriteJobStatus objReadWriteProgressStatus = new CReadWriteJobStatus();
                                objReadWriteProgressStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet,strProjectGuid, strJobGuid);
                                while (NetworkInterface.GetIsNetworkAvailable() == false && m_CancellationTokenSource.IsCancellationRequested == false)
                                {
                                    System.Threading.Thread.Sleep(1000);
                                }
                                objReadWriteProgressStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                                WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                            }
                            WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder " + destinationPath + string.Format("And Error is {0} And Retry Count {1}", strErrMsg, retryCountForGetFilesAndFolders) + string.Format("And  till Page Count {0}", pageCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                            retryCountForGetFilesAndFolders++;
                            isRetryNeeded = true;
                            System.Threading.Thread.Sleep(timeoutForGetAndCopyStream);
                            timeoutForGetAndCopyStream = timeoutForGetAndCopyStream * 2;
                        }
                        else
                        {
                            // A null token after success means the last page was read; otherwise
                            // the request is pointed at the next page.
                            if(strContinuationToken == null)
                            {
                                break;
                            }
                            listObjectsV2Request.ContinuationToken = strContinuationToken;
                            isRetryNeeded = false;
                        }
                    } while ((retryCountForGetFilesAndFolders < 5) & isRetryNeeded == true);

                    // No page was read, so the folder is marked Failed, and the consumer's
                    // first-page wait ends on m_taskStatus. The outer loop ends because the
                    // continuation token was never set.
                    if(retryCountForGetFilesAndFolders >= 5 && pageCount == 0)
                    {
                        WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder " + destinationPath + string.Format(" In All Retries till Page Count {0}", pageCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                        new CReadWriteBackupSummary().UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                        lock (lockTaskStatus)
                        {
                            m_taskStatus = EnumTaskStatus.Failed;
                        }
                    }

                    else if (retryCountForGetFilesAndFolders >= 5)
                    {
                        // Clearing the token ends the outer loop, which would otherwise still hold
                        // the previous page's token.
                        strContinuationToken = null;
                        WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder " + destinationPath + string.Format(" In All Retries till Page Count {0}", pageCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                        lock (lockTaskStatus)
                        {
                            m_taskStatus = EnumTaskStatus.PartiallyComplete;
                        }
                    }
                    pageCount++;
                } while (strContinuationToken != null);               
            }
            catch (Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, sessionId.ToString());
            }
           
        }
        /// <summary>
        /// Starts polling the stored job state for pause and resume; the callback runs on a pool
        /// thread every 2000 ms, starting immediately.
        /// </summary>
        void CreateTimer(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                m_timerToTrackPauseAndResume = new System.Threading.Timer(
                  e => Tracker(strProjectGuid, strJobGuid, strSessionId),
                  null,
                  0, 2000);
            }
            catch (Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        /// <summary>
        /// Only a stored Stoping state cancels the job. The state is then set to Ready, so the next
        /// poll does not cancel again.
        /// </summary>
        void KillJob(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                CReadWriteJobStatus objCReadWriteJobStatus = new CReadWriteJobStatus();
                if(objCReadWriteJobStatus.ReadJobStatus(strProjectGuid, strJobGuid) == EnumJobState.Stoping)
                {
                    // After Cancel, every IsCancellationRequested check in this object sees true,
                    // and requests using the token are aborted.
                    m_CancellationTokenSource.Cancel(); 
                    objCReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Ready, strProjectGuid, strJobGuid);
                }
            }
            catch (Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        /// <summary>
        /// Starts polling for a stop request every 2000 ms, beginning immediately.
        /// </summary>
        void CreateTimerTOKillProcess(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                m_timerToKillProcess = new System.Threading.Timer(
                  e => KillJob(strProjectGuid, strJobGuid, strSessionId),
                  null,
                  0, 2000);
            }
            catch(Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        /// <summary>
        /// Pause sets both flags. CheckCancellationAndPauseStatus reads the volatile one, and the
        /// destination upload reads the other by ref. Resume clears both flags and writes Running
        /// back, which is what stops the next poll from seeing Resuming again.
        /// </summary>
        void Tracker(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                CReadWriteJobStatus objReadWriteProgressStatus = new CReadWriteJobStatus();
                // States other than Paused and Resuming leave both flags unchanged.
                EnumJobState strInfo = objReadWriteProgressStatus.ReadJobStatus(strProjectGuid, strJobGuid);
                if (strInfo == EnumJobState.Paused)
                {
                    bIsPaused = true;
                    bIsPausedNotVolatile = true;
                }
                else if (strInfo == EnumJobState.Resuming)
                {
                    bIsPaused = false;
                    bIsPausedNotVolatile = false;
                    objReadWriteProgressStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                }
            }
            catch (Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        /// <summary>
        /// Returns a new implementation for the destination's type, or null for any other type or
        /// when the constructor throws.
        /// </summary>
        ICloudDestinationImplementation GetDestinationImplementationClass(string strProjectGuid, string strJobGuid, string strSessionId,ICloudDestination cloudDestination)
        {
            try
            {
                if(cloudDestination.GetDestinationType() == EnumDestinationType.backupToAzureBlobStorage)
                {
                    return new CAzureDestinationImplementation(cloudDestination.GetCloudCredential());
                }
                else if (cloudDestination.GetDestinationType() == EnumDestinationType.BackupToAWSS3)
                {
                    return new CAWSDestinationImplementation(cloudDestination.GetCloudCredential());
                }
            }
            catch(Exception exception)
            {
                WriteErrorLog(exception, strProjectGuid, strJobGuid, strSessionId);
            }
            return null;
        }
    }
}

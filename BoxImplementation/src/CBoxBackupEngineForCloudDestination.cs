/*
 * Backs up Box folders, user by user, to an S3 or Azure Blob destination. StartBackup connects
 * each selected user and walks the chosen folders. For each folder, a background task lists the
 * items in pages onto a shared queue, while the calling thread takes pages off it and runs at most
 * two file downloads at once. Each download goes to a local temp file and is then uploaded.
 * Per-folder counters, the page queue, the listing status and the log buffer are instance fields
 * reset at the start of every folder. Two timers poll the job state every 2 s, setting the pause
 * flag or cancelling the shared token that every loop checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using Box.V2;
using Box.V2.Models;
using CloudInterfaces;
using System.Diagnostics;
using DestinationImplementation;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using ReadWriteXml;
using System.Runtime.CompilerServices;

namespace BoxImplementation
{
    /// <summary>
    /// One instance serves one backup run. The cancellation token source is never replaced after it
    /// is cancelled, and the license flag is only ever set to true, so once either trips, every
    /// later call on the same instance stops at its first check.
    /// </summary>
    public class CBoxBackupEngineForCloudDestination : ICloudBackupEngineForCloudDestination
    {
        /// <summary>
        /// Guards boxCollections, which the listing task fills on a pool thread while the folder
        /// loop empties it on the calling thread.
        /// </summary>
        object lockQueue = new object();
        /// <summary>
        /// Guards m_taskStatus, which the listing task lowers to Failed or PartiallyComplete and
        /// the folder loop reads while waiting and again when choosing the final folder status.
        /// </summary>
        object lockTaskStatus = new object();
        /// <summary>
        /// Serializes calls into the shared logger, because two download tasks, the listing task
        /// and both timer callbacks can all write errors at the same moment.
        /// </summary>
        object lockErrorLogFile = new object();
        /// <summary>
        /// Guards lTotalBackupSize, which concurrent download tasks add to and
        /// UpdateFileDetailAndFolderDetail reads to report the folder's size so far.
        /// </summary>
        object lockLTotalBackupInFolder = new object();
        /// <summary>
        /// Guards the running totals on the CSessionInfo object, which several download tasks
        /// update for the same session.
        /// </summary>
        object lockSessionInfo = new object();
        //semaphore for thread control 
        Semaphore m_SemaphoreForThreadControl = new Semaphore(2, 5);
        /// <summary>
        /// Holds the last stop reason, either "Aborted By User" or "License Limit Exceeded".
        /// Download tasks set it, and StartBackup copies it into its ref parameter once all users
        /// are done.
        /// </summary>
        volatile string m_strErrMsg = "";
        /// <summary>
        /// Bytes uploaded for the current folder only. It is reset to 0 when each folder starts and
        /// is passed as text into every summary update for that folder.
        /// </summary>
        long lTotalBackupSize;
        /// <summary>
        /// Per-folder count of uploaded files, reset when each folder starts. Together with
        /// lFailedFileCount and the listing status, it decides whether the folder ends as Completed
        /// or Failed.
        /// </summary>
        volatile int lSuccessFileCount;
        volatile int lFailedFileCount;
        /// <summary>
        /// Written by the pause timer's callback on a pool thread and polled by
        /// CheckCancellationAndPauseStatus. It is volatile so the polling loop sees each change
        /// without a lock.
        /// </summary>
        volatile bool bIsPaused;
        bool bisPausedNotVolatile;
        /// <summary>
        /// Set to true the first time DownLoadFile finds too little licensed storage left. Each
        /// loop checks it before starting more work, so the run winds down without starting further
        /// folders, pages or files.
        /// </summary>
        volatile bool bIsLicenseLimitExcceed;
        /// <summary>
        /// The timers are held in fields so they stay reachable and keep firing for as long as this
        /// engine is alive. A System.Threading.Timer with no reference can be collected and stop.
        /// </summary>
        System.Threading.Timer m_timerToTrackPauseAndResume;
        System.Threading.Timer m_timerToKillProcess;
        /// <summary>
        /// The one token shared by the timers, every processing loop and the destination calls.
        /// KillJob cancels it, and nothing resets it.
        /// </summary>
        volatile CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// One list per listing page is queued here. GetFilesAndFoldersOfFolder produces the lists
        /// on a background task and the Enumurate methods consume them, so every access goes
        /// through lockQueue.
        /// </summary>
        Queue<List<BoxItem>> boxCollections = new Queue<List<BoxItem>>();
        /// <summary>
        /// Buffer of backup-log entries, keyed by file id or by version id. DownLoadFile adds a
        /// Processing entry and UpdateFileDetailAndFolderDetail overwrites it with the final
        /// status. The buffer is written out per folder, or sooner once it reaches 5000 entries.
        /// </summary>
        Dictionary<string, CFileDetail> m_FilesDetails = new Dictionary<string, CFileDetail>();
        /// <summary>
        /// Outcome of the current folder's listing. The folder setup sets it to Complete, and
        /// GetFilesAndFolders may lower it to Failed or PartiallyComplete.
        /// </summary>
        EnumTaskStatus m_taskStatus;
        /// <summary>
        /// Used only by AddProgressStatusAndCreateFolder to create destination folders. File
        /// uploads get their own instance from GetDestinationImplementationClass.
        /// </summary>
        ICloudDestinationImplementation m_DestinationImplementation;
        /// <summary>
        /// The starting value is the executable's folder. StartBackup replaces it with a per-job
        /// folder under strTempPath before any download, and every temp file is created directly
        /// inside it.
        /// </summary>
        string m_strTempDirectoryPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

        #region Interface Implementation

        /// <summary>
        /// Runs the whole backup on the caller's thread and returns when every selected object has
        /// been handled, or earlier on cancellation or when the license limit is reached.
        /// Exceptions are logged rather than thrown, so the caller sees a stop only through
        /// strErrMsg.
        /// </summary>
        public void StartBackup(ICloudConnection boxConnection, List<ICloudObject> sourceSelectedObjects, IMigrationFilter cFilterInfo,
                            ICloudDestination cloudDestination, string strProjectGuid, string strJobGuid, int sessionId,
                            string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, ref string strErrMsg, CSessionInfo cSessionInfo, string strTempPath)
        {
            try
            {
                // Any progress file left from an earlier run of this job is removed first.
                string strFilePath = CPathHandle.GetCurrentProgreesDetailPath(strProjectGuid, strJobGuid);
                if (File.Exists(strFilePath))
                    File.Delete(strFilePath);
                // The temp root comes from the caller and replaces the executable-folder default
                // before the job folder is appended to it.
                m_strTempDirectoryPath = strTempPath;
                // Each job gets its own temp folder, which is removed with its contents at the
                // end.
                m_strTempDirectoryPath = Path.Combine(m_strTempDirectoryPath, strJobGuid);
                if (!Directory.Exists(m_strTempDirectoryPath))
                    Directory.CreateDirectory(m_strTempDirectoryPath);
                // The pause and kill timers are started before any work so that requests are
                // honoured from the first folder on.
                CreateTimer(strProjectGuid, strJobGuid, sessionId.ToString());
                CreateTimerTOKillProcess(strProjectGuid, strJobGuid, sessionId.ToString());
                // Only the S3 and Azure types assign an implementation here. For BackupToDisk and
                // any other type, m_DestinationImplementation keeps whatever value it already had.
                if (cloudDestination.GetDestinationType() != EnumDestinationType.BackupToDisk)
                {
                    if (cloudDestination.GetDestinationType() == EnumDestinationType.BackupToAWSS3)
                        m_DestinationImplementation = new CAWSDestinationImplementation(cloudDestination.GetCloudCredential());
                    else if (cloudDestination.GetDestinationType() == EnumDestinationType.backupToAzureBlobStorage)
                        m_DestinationImplementation = new CAzureDestinationImplementation(cloudDestination.GetCloudCredential());
                }
                // Both the connection and each selected object are cast to the Box types. Any
                // other type throws, and the catch at the end logs it and ends the run.
                CBoxConnection cBoxConnection = (CBoxConnection)boxConnection;

                foreach (CBoxObject cObject in sourceSelectedObjects)
                {
                    // An empty path is passed because no folder is being processed between users,
                    // so a pause at this point writes its folder status under an empty key.
                    if (!CheckCancellationAndPauseStatus("", strProjectGuid, strJobGuid, sessionId)
                        || bIsLicenseLimitExcceed)
                        break;

                    string strUserId = cObject.GetId();
                    // The user id is set on the credential before Connect so the client is created
                    // for that user.
                    cBoxConnection.GetCBoxCredential().SetUserId(strUserId);
                    bool bIsUserClient = false;
                    int iUsercount = 1;
                    // There are at most four connection attempts per user, with iUsercount running
                    // from 1 to 4.
                    do
                    {
                        if (bIsLicenseLimitExcceed)
                            break;
                        string strErrorMsg = "";
                        // Attempts follow each other with no wait, and each failure is logged with
                        // its attempt number. For example, four failures leave iUsercount at 5,
                        // which ends the loop with bIsUserClient still false.
                        if (cBoxConnection.Connect(cBoxConnection.GetCBoxCredential(), ref strErrorMsg, cFilterInfo.GetTimeOut()))
                            bIsUserClient = true;
                        else
                        {
                            WriteErrorLog(new Exception("Error While creating user client with user Id And Error is " + strErrorMsg + " :" + strUserId + "  Retry Count " + iUsercount.ToString()),
                                                         strProjectGuid, strJobGuid, sessionId.ToString());
                            ++iUsercount;
                        }
                    } while (!bIsUserClient & iUsercount < 5);

                    if (bIsUserClient)
                    {
                        // The client is looked up by the same user id that Connect was just called
                        // with.
                        BoxClient userClient = cBoxConnection.GetUserClient(strUserId);
                        // The check state chooses recursive or single-folder backup. An object
                        // with any other check state is passed over without a log entry.
                        if (cObject.GetCheckState() == DownloadType.DownloadWithFullHierarchy)
                        {
                            // A false result from either enumerator breaks the loop, so no
                            // remaining user is started.
                            if (!EnumurateFullHierarchy(cObject, userClient, cFilterInfo, cloudDestination, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                                break;
                        }

                        else if (cObject.GetCheckState() == DownloadType.DownloadCurrentFolderOnly)
                        {
                            if (!EnumurateOnlyCurrentFolder(cObject, userClient, cFilterInfo, cloudDestination, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                                break;
                        }
                    }
                    else
                        WriteErrorLog(new Exception("Error While creating user client with user Id " + strUserId + " in All Retries"), strProjectGuid, strJobGuid, sessionId.ToString());
                }
                // This passes back the last abort or license message to the caller.
                strErrMsg = m_strErrMsg;

                // Deletes the job's temp folder and everything left in it, including partial temp
                // files from failed or aborted downloads.
                if (Directory.Exists(m_strTempDirectoryPath))
                    Directory.Delete(m_strTempDirectoryPath, true);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
        }
        #endregion

        #region private member
        /// <summary>
        /// Backs up one folder and then its subfolders, depth first. For each folder it resets the
        /// shared fields, creates the destination folder, records it as Processing, starts the
        /// listing task and waits for the first page. It then drains the pages through
        /// EnumrateAndDownloadFiles, writes the final status and recurses. Because the per-folder
        /// state lives in instance fields, folders are handled strictly one at a time: a child
        /// starts only after its parent's drain loop has ended.
        /// </summary>
        private bool EnumurateFullHierarchy(CBoxObject folderObject, BoxClient userClient, IMigrationFilter cFilterInfo, ICloudDestination cloudDestination,
                                       string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            try
            {

                // The size, counts, queue, task status and log entries are instance fields shared
                // across folders. They are reset here so each folder's summary reflects only its
                // own files. The status starts at Complete, and only the listing task can lower
                // it.
                lock (lockLTotalBackupInFolder)
                {
                    lTotalBackupSize = 0;
                }
                lSuccessFileCount = 0;
                lFailedFileCount = 0;
                lock (lockQueue)
                {
                    boxCollections.Clear();
                }
                lock (lockTaskStatus)
                {
                    m_taskStatus = EnumTaskStatus.Complete;
                }
                m_FilesDetails.Clear();
                string strFolderDestinationPath = cloudDestination.GetDestinationPath();
                // This builds a '/' path from the destination root plus each segment of the source
                // path. For example, root "bk" and source "U\Docs" give "bk/U/Docs".
                string[] strPaths = folderObject.GetPath().Split(Path.DirectorySeparatorChar);
                foreach (string strPath in strPaths)
                    strFolderDestinationPath = strFolderDestinationPath + "/" + strPath;

                // A separate destination object is used so that replacing its cloud object with
                // the newly created folder does not change the caller's destination.
                ICloudDestination cloudDestinationTemp = new CCloudDestination();
                cloudDestinationTemp.SetCloudCredential(cloudDestination.GetCloudCredential());
                cloudDestinationTemp.SetCloudObject(cloudDestination.GetCloudObject());
                cloudDestinationTemp.SetDestinationPath(cloudDestination.GetDestinationPath());
                cloudDestinationTemp.SetDetinationType(cloudDestination.GetDestinationType());

                // The destination path is passed by ref, so the destination implementation may
                // rewrite it. Every later status record for this folder uses the value that comes
                // back.
                ICloudObject cloudObject = AddProgressStatusAndCreateFolder(folderObject, cloudDestinationTemp.GetCloudObject(), strProjectGuid,
                                                                   strJobGuid, sessionId, cSessionInfo, ref strFolderDestinationPath, (CMigrationFilter)cFilterInfo);
                // If the folder cannot be created, it is recorded as Failed and true is returned,
                // so sibling folders and the remaining users are still processed.
                if (cloudObject == null)
                {
                    CReadWriteBackupSummary cReadWrite2 = new CReadWriteBackupSummary();
                    // The Failed record carries zero counts and size and uses the destination path
                    // as its FolderId, the same key the later status updates use.
                    CFolderDetail cFolderDetail = new CFolderDetail() { SourcePath = folderObject.GetPath(), DestinationPath = strFolderDestinationPath, SuccessFileCount = "0", FailFileCount = "0", Status = "Failed", ErrorDetails = null, FolderId = strFolderDestinationPath };
                    cFolderDetail.FolderProcessedEndTime = DateTime.Now.ToString();
                    cFolderDetail.TotalSizeBackup = "0";
                    cReadWrite2.WriteBackupSummary(cFolderDetail, strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }
                cloudDestinationTemp.SetCloudObject(cloudObject);

                CReadWriteCurrentProcessingDetails cReadWriteCurrent = new CReadWriteCurrentProcessingDetails();
                // The folder name shown in progress is the text after the last '/'. For example,
                // "bk/U/Docs" gives "Docs". Counts start at "0", and DownLoadFile raises them per
                // file.
                cReadWriteCurrent.AddFolderDetail(new CurrentProcessedFolderDetail() { FolderPath = strFolderDestinationPath, FolderName = strFolderDestinationPath.Substring(strFolderDestinationPath.LastIndexOf('/') + 1), TotalFileCount = "0", ProcessedFileCount = "0" }, strProjectGuid, strJobGuid);

                CReadWriteBackupSummary cReadWrite = new CReadWriteBackupSummary();
                // This Processing record is the summary entry that every later UpdateFolderStatus
                // and UpdateFolderDetail call for this folder finds by its destination path.
                cReadWrite.WriteBackupSummary(new CFolderDetail() { SourcePath = folderObject.GetPath(), DestinationPath = strFolderDestinationPath, SuccessFileCount = "0", FailFileCount = "0", Status = "Processing", ErrorDetails = null, FolderId = strFolderDestinationPath, FolderProcessedEndTime = "", TotalSizeBackup = "0" }, strProjectGuid, strJobGuid, sessionId.ToString());

                // Only the listing task fills this list, and only the child loop below reads it.
                // That loop runs after the drain loop has seen the listing task finish, or it
                // stops at once on cancellation or the license limit.
                List<CBoxObject> childFolders = new List<CBoxObject>();

                // The listing runs in the background so downloads can begin as soon as the first
                // page of up to 1000 entries is queued, without waiting for the whole folder to be
                // listed.
                Task listingTask = Task.Run(() => GetFilesAndFolders(userClient, folderObject, childFolders, strProjectGuid, strJobGuid, sessionId, strFolderDestinationPath));

                int iFilesCount = 0;

                // Processing is only a starting value for the local copy. The loop below watches
                // for a queued page or for Failed.
                EnumTaskStatus taskStatus = EnumTaskStatus.Processing;
                lock (lockQueue)
                {
                    iFilesCount = boxCollections.Count;
                }
                lock (lockTaskStatus)
                {
                    taskStatus = m_taskStatus;
                }
                // This waits until the producer has queued at least one page or has marked the
                // folder Failed. It rechecks once a second and gives up only on cancellation. An
                // empty folder still queues one empty list, so the wait ends.
                while (!(iFilesCount != 0 || taskStatus == EnumTaskStatus.Failed))
                {
                    if (m_cancellationTokenSource.IsCancellationRequested)
                        break;
                    Thread.Sleep(1000);
                    lock (lockQueue)
                    {
                        iFilesCount = boxCollections.Count;
                    }
                    lock (lockTaskStatus)
                    {
                        taskStatus = m_taskStatus;
                    }

                }

                // Returning true after a listing failure lets the caller move on to the next
                // folder instead of stopping the whole backup.
                if (taskStatus == EnumTaskStatus.Failed)
                {
                    cReadWrite.UpdateFolderStatus(strFolderDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                    return true;
                }

                // Keeps going while pages remain or the listing task is still running. When a poll
                // finds the queue empty but the task still running, the loop sleeps 1 s rather
                // than spinning.
                while (boxCollections.Count != 0 || listingTask.IsCompleted == false)
                {
                    // A pause blocks inside the check until resume or cancel. Cancellation or the
                    // license limit leaves the loop with pages possibly still queued, and the next
                    // folder's reset clears them.
                    if (bIsLicenseLimitExcceed || !CheckCancellationAndPauseStatus(strFolderDestinationPath, strProjectGuid, strJobGuid, sessionId))
                        break;
                    List<BoxItem> files = null;
                    lock (lockQueue)
                    {
                        if (boxCollections.Count != 0)
                        {
                            files = boxCollections.Dequeue();
                        }
                    }
                    if (files == null)
                    {
                        Thread.Sleep(1000);
                        continue;
                    }
                    // Each page is handed over in full, and all its downloads finish before the
                    // next page is taken from the queue.
                    if (!EnumrateAndDownloadFiles(files, folderObject, cloudDestinationTemp, cFilterInfo, userClient, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo, strFolderDestinationPath))
                        return false;
                }
                // The folder's entry leaves the current-processing list once its files are done,
                // before the final status is chosen.
                cReadWriteCurrent.RemoveFolderDetail(strFolderDestinationPath, strProjectGuid, strJobGuid);
                string strEndTime = DateTime.Now.ToString();

                lock (lockSessionInfo)
                {
                    cSessionInfo.lTotalSuccessFolderCount += 1;
                }
                // The buffered per-file log entries are flushed once per folder.
                // UpdateFileDetailAndFolderDetail also flushes every 5000 entries.
                if (strBackupLogWriteOrNot == "1" && m_FilesDetails.Count != 0)
                {
                    CReadWriteBackupLog cReadWriteBackupLog = new CReadWriteBackupLog();
                    cReadWriteBackupLog.WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionId.ToString());
                    m_FilesDetails.Clear();
                }
                // On the license limit, no final status is written here, because DownLoadFile has
                // already marked this folder "License Limit Exceeded".
                if (!bIsLicenseLimitExcceed)
                {
                    if (m_cancellationTokenSource.IsCancellationRequested)
                    {
                        cReadWrite.UpdateFolderStatus(strFolderDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Aborted By User", strEndTime);
                    }
                    else
                    {
                        // The status is read again because the listing task may have lowered it to
                        // PartiallyComplete after the first-page wait ended.
                        lock (lockTaskStatus)
                        {
                            taskStatus = m_taskStatus;
                        }
                        // A folder counts as Completed only when no file failed and the listing
                        // finished fully. Any failed file, or a partial listing, marks the folder
                        // Failed.
                        if ((lSuccessFileCount == 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.Complete) ||
                            (lSuccessFileCount != 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.Complete))
                        {
                            // For example, 12 uploaded, 0 failed and a Complete listing give
                            // Completed. So does an empty folder whose listing completed. With 12
                            // uploaded and 1 failed, the else-if branch gives Failed.
                            cReadWrite.UpdateFolderStatus(strFolderDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Completed", strEndTime);
                            cSessionInfo.lTotalSuccessFolderCount += 1;
                        }
                        else if ((lSuccessFileCount != 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.PartiallyComplete) ||
                            (lSuccessFileCount == 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.PartiallyComplete) ||
                            lFailedFileCount != 0)
                        {
                            // A listing that stopped part way marks the folder Failed even when
                            // every file it did list was uploaded.
                            cReadWrite.UpdateFolderStatus(strFolderDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", strEndTime);
                            cSessionInfo.lTotalailFolderCount += 1;
                        }


                    }
                }





                // Child folders are visited only after this folder's files are finished, which
                // gives a depth-first order. They receive cloudDestinationTemp, whose cloud object
                // is the folder just created, so each child is created beneath it.
                foreach (CBoxObject cBoxObject in childFolders)
                {
                    // Pause and cancellation are checked before each child, so a stop request
                    // takes effect between subfolders as well as inside them.
                    if (bIsLicenseLimitExcceed || !CheckCancellationAndPauseStatus(strFolderDestinationPath, strProjectGuid, strJobGuid, sessionId))
                        break;
                    // A false result means the license limit was hit, and it is passed up so that
                    // no further folders are started.
                    if (!EnumurateFullHierarchy(cBoxObject, userClient, cFilterInfo, cloudDestinationTemp, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot,
                                                 licenseValidator, cSessionInfo))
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
        /// Writes a progress message, asks m_DestinationImplementation to create the folder beneath
        /// cloudObject, and returns the created folder object. It returns null when creation
        /// reports failure or throws. In both cases the error is logged, and the caller then
        /// records the folder as Failed.
        /// </summary>
        private ICloudObject AddProgressStatusAndCreateFolder(CBoxObject folderObject, ICloudObject cloudObject, string strProjectGuid, string strJobGuid, int sessionId,
                                                    CSessionInfo cSessionInfo, ref string destinationPath, CMigrationFilter migrationFilter)
        {
            ICloudObject cFolder = null;

            try
            {
                CReadWriteProgressStatus cReadWriteProgressStatus = new CReadWriteProgressStatus();
                cReadWriteProgressStatus.WriteOrUpdateJobStatus("Start Processing folder " + folderObject.GetPath(), strProjectGuid, strJobGuid);

                string strErrmsg = "";
                // The shared token is passed on so the destination call can see a cancellation
                // requested while the folder is being created.
                cFolder = m_DestinationImplementation.CreateDirectory(ref destinationPath, cloudObject, folderObject, migrationFilter, ref strErrmsg, strProjectGuid,
                                                                      strJobGuid, sessionId.ToString(), m_cancellationTokenSource);
                if (cFolder == null)
                {
                    WriteErrorLog(new Exception("Error while Creating Folder in Destination " + destinationPath +
                                                    " \n Error :" + strErrmsg + " "), strProjectGuid, strJobGuid, sessionId.ToString());
                    return null;
                }
                cReadWriteProgressStatus.WriteOrUpdateJobStatus("Creating folder " + destinationPath + " in Local....", strProjectGuid, strJobGuid);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }


            return cFolder;
        }
        /// <summary>
        /// This does the same per-folder work as EnumurateFullHierarchy but does not descend into
        /// the child folders it collects.
        /// </summary>
        private bool EnumurateOnlyCurrentFolder(CBoxObject folderObject, BoxClient userClient, IMigrationFilter cFilterInfo, ICloudDestination cloudDestination,
                                       string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            try
            {
                // This is the same reset as in the recursive variant. Both methods share these
                // fields, so only one folder can be in progress at a time.
                lock (lockLTotalBackupInFolder)
                {
                    lTotalBackupSize = 0;
                }

                lSuccessFileCount = 0;
                lFailedFileCount = 0;
                lock (lockQueue)
                {
                    boxCollections.Clear();
                }
                lock (lockTaskStatus)
                {
                    m_taskStatus = EnumTaskStatus.Complete;
                }
                m_FilesDetails.Clear();
                string strFolderDestinationPath = cloudDestination.GetDestinationPath();
                string[] strPaths = folderObject.GetPath().Split(Path.DirectorySeparatorChar);
                foreach (string strPath in strPaths)
                    strFolderDestinationPath = strFolderDestinationPath + "/" + strPath;

                ICloudDestination cloudDestinationTemp = new CCloudDestination();
                cloudDestinationTemp.SetCloudCredential(cloudDestination.GetCloudCredential());
                cloudDestinationTemp.SetCloudObject(cloudDestination.GetCloudObject());
                cloudDestinationTemp.SetDestinationPath(cloudDestination.GetDestinationPath());
                cloudDestinationTemp.SetDetinationType(cloudDestination.GetDestinationType());



                // As in the recursive variant, the ref path may come back changed and is then used
                // for every status record of this folder.
                ICloudObject cloudObject = AddProgressStatusAndCreateFolder(folderObject, cloudDestinationTemp.GetCloudObject(), strProjectGuid,
                                                                   strJobGuid, sessionId, cSessionInfo, ref strFolderDestinationPath, (CMigrationFilter)cFilterInfo);
                if (cloudObject == null)
                {
                    CReadWriteBackupSummary cReadWrite2 = new CReadWriteBackupSummary();
                    CFolderDetail cFolderDetail = new CFolderDetail() { SourcePath = folderObject.GetPath(), DestinationPath = strFolderDestinationPath, SuccessFileCount = "0", FailFileCount = "0", Status = "Failed", ErrorDetails = null, FolderId = strFolderDestinationPath };
                    cFolderDetail.FolderProcessedEndTime = DateTime.Now.ToString();
                    cFolderDetail.TotalSizeBackup = "0";
                    cReadWrite2.WriteBackupSummary(cFolderDetail, strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }
                cloudDestinationTemp.SetCloudObject(cloudObject);


                CReadWriteCurrentProcessingDetails cReadWriteCurrent = new CReadWriteCurrentProcessingDetails();
                cReadWriteCurrent.AddFolderDetail(new CurrentProcessedFolderDetail() { FolderPath = strFolderDestinationPath, FolderName = strFolderDestinationPath.Substring(strFolderDestinationPath.LastIndexOf('/') + 1), TotalFileCount = "0", ProcessedFileCount = "0" }, strProjectGuid, strJobGuid);

                CReadWriteBackupSummary cReadWrite = new CReadWriteBackupSummary();
                cReadWrite.WriteBackupSummary(new CFolderDetail() { SourcePath = folderObject.GetPath(), DestinationPath = strFolderDestinationPath, SuccessFileCount = "0", FailFileCount = "0", Status = "Processing", ErrorDetails = null, FolderId = strFolderDestinationPath, FolderProcessedEndTime = "", TotalSizeBackup = "0" }, strProjectGuid, strJobGuid, sessionId.ToString());

                List<CBoxObject> childFolders = new List<CBoxObject>();


                // A listing task is still needed here, because it is the only producer of the file
                // pages. The subfolders it collects simply go unused.
                Task listingTask = Task.Run(() => GetFilesAndFolders(userClient, folderObject, childFolders, strProjectGuid, strJobGuid, sessionId, strFolderDestinationPath));



                int iFilesCount = 0;
                EnumTaskStatus taskStatus = EnumTaskStatus.Processing;
                lock (lockQueue)
                {
                    iFilesCount = boxCollections.Count;
                }
                lock (lockTaskStatus)
                {
                    taskStatus = m_taskStatus;
                }
                // The wait ends on the first queued page, which can be an empty list for an empty
                // folder, on Failed, or on cancellation.
                while (!(iFilesCount != 0 || taskStatus == EnumTaskStatus.Failed))
                {
                    if (m_cancellationTokenSource.IsCancellationRequested)
                        break;
                    Thread.Sleep(1000);
                    lock (lockQueue)
                    {
                        iFilesCount = boxCollections.Count;
                    }
                    lock (lockTaskStatus)
                    {
                        taskStatus = m_taskStatus;
                    }

                }

                // A first-page listing failure marks the folder Failed and returns true, so
                // StartBackup continues with the next selected object.
                if (taskStatus == EnumTaskStatus.Failed)
                {
                    cReadWrite.UpdateFolderStatus(strFolderDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                    return true;
                }

                // The drain loop runs as in the recursive variant, one page at a time, with a 1 s
                // sleep whenever the queue is empty but the listing task is still running.
                while (boxCollections.Count != 0 || listingTask.IsCompleted == false)
                {
                    if (bIsLicenseLimitExcceed || !CheckCancellationAndPauseStatus(strFolderDestinationPath, strProjectGuid, strJobGuid, sessionId))
                        break;
                    List<BoxItem> files = null;
                    lock (lockQueue)
                    {
                        if (boxCollections.Count != 0)
                        {
                            files = boxCollections.Dequeue();
                        }
                    }
                    if (files == null)
                    {
                        Thread.Sleep(1000);
                        continue;
                    }
                    if (!EnumrateAndDownloadFiles(files, folderObject, cloudDestinationTemp, cFilterInfo, userClient, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo, strFolderDestinationPath))
                        return false;
                }
                cReadWriteCurrent.RemoveFolderDetail(strFolderDestinationPath, strProjectGuid, strJobGuid);
                string strEndTime = DateTime.Now.ToString();

                lock (lockSessionInfo)
                {
                    cSessionInfo.lTotalSuccessFolderCount += 1;
                }
                if (strBackupLogWriteOrNot == "1" && m_FilesDetails.Count != 0)
                {
                    CReadWriteBackupLog cReadWriteBackupLog = new CReadWriteBackupLog();
                    cReadWriteBackupLog.WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionId.ToString());
                    m_FilesDetails.Clear();
                }

                // The same status rules apply as in the recursive variant. With the license limit
                // reached, DownLoadFile has already written this folder's status.
                if (!bIsLicenseLimitExcceed)
                {
                    if (m_cancellationTokenSource.IsCancellationRequested)
                    {
                        cReadWrite.UpdateFolderStatus(strFolderDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Aborted By User", strEndTime);
                    }
                    else
                    {
                        lock (lockTaskStatus)
                        {
                            taskStatus = m_taskStatus;
                        }
                        if ((lSuccessFileCount == 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.Complete) ||
                            (lSuccessFileCount != 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.Complete))
                        {
                            cReadWrite.UpdateFolderStatus(strFolderDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Completed", strEndTime);
                            cSessionInfo.lTotalSuccessFolderCount += 1;
                        }
                        else if ((lSuccessFileCount != 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.PartiallyComplete) ||
                            (lSuccessFileCount == 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.PartiallyComplete) ||
                            lFailedFileCount != 0)
                        {
                            cReadWrite.UpdateFolderStatus(strFolderDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", strEndTime);
                            cSessionInfo.lTotalailFolderCount += 1;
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
        /// Runs on a pool thread for one listed file, started by EnumrateAndDownloadFiles. It
        /// either hands off to one of the version methods or fetches the file's information and
        /// downloads its current content. It returns false only when a download beneath it reports
        /// the license limit. Information failures are logged, and true is returned.
        /// </summary>
        private bool DownloadVersion(CBoxObject folderObject, string fileId, ICloudDestination cloudDestination, IMigrationFilter cFilterInfo, BoxClient boxClient,
                        string strProjectGuid, string strJobGuid, int sessionId,
                        string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, string strFileName, ReadWriteXml.CSessionInfo cSessionInfo)
        {
            try
            {
                // There are three modes: every version, the N most recent, or only the current
                // file.
                if (cFilterInfo.GetIncludeVersionCheck())
                {
                    if (cFilterInfo.GetAllVersionsCheck())
                    {
                        if (!DownloadAllVersion(folderObject, fileId, cloudDestination, cFilterInfo, boxClient,
                                                    strProjectGuid, strJobGuid, sessionId,
                                                    strBackupLogWriteOrNot, licenseValidator, strFileName, cSessionInfo))
                            return false;
                    }
                    else
                    {
                        // A recent-version setting that cannot be converted to an int throws here.
                        // The catch logs it, and the finally block still releases the semaphore
                        // slot.
                        int iNumberOfreverntVersion = Convert.ToInt32(cFilterInfo.GetNumberOfRecentVersions());
                        if (!DownLoadMostRecentVersions(folderObject, fileId, cloudDestination, cFilterInfo, boxClient, iNumberOfreverntVersion,
                                                    strProjectGuid, strJobGuid, sessionId,
                                                    strBackupLogWriteOrNot, licenseValidator, strFileName, cSessionInfo))
                            return false;
                    }
                }
                else
                {
                    BoxFile file = null;
                    string strErrMsg = "";
                    int iRetryCount = 1;
                    bool bIsErrorInFileDetail = false;

                    // Retry waits double each time: 5 s, then 10 s, then 20 s, across at most
                    // three attempts.
                    int miliSecTime = 5000;
                    do
                    {
                        // A pause blocks here between attempts, and cancellation or the license
                        // limit ends the attempts early.
                        if (bIsLicenseLimitExcceed || !CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId))
                            break;
                        file = GetFileDetail(boxClient, fileId, ref strErrMsg, strProjectGuid, strJobGuid, sessionId.ToString());
                        if (file == null)
                        {
                            
                            // When the network is down, the loop blocks until it returns or the
                            // job is cancelled, marking the job NoInternet and then Running. The
                            // attempt still counts toward the limit of three.
                            if (strErrMsg == "No Internet")
                            {
                                WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                                CReadWriteJobStatus objJobState = new CReadWriteJobStatus();

                                objJobState.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                                while (!NetworkInterface.GetIsNetworkAvailable() && !m_cancellationTokenSource.IsCancellationRequested)
                                    Thread.Sleep(1000);
                                WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                                objJobState.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                                ++iRetryCount;
                                bIsErrorInFileDetail = true;
                            }
                            else
                            {
                                ++iRetryCount;

                                bIsErrorInFileDetail = true;
                            }
                            string strErrormessage = "Error while getting File " + cloudDestination.GetDestinationPath() + "/" + strFileName +
                                                            " Information to Download File " +
                                                            "And Error is " + strErrMsg + " " +
                                                            string.Format("retry Count {0}", iRetryCount);
                            WriteErrorLog(new Exception(strErrormessage), strProjectGuid, strJobGuid, sessionId.ToString());
                            System.Threading.Thread.Sleep(miliSecTime);
                            miliSecTime *= 2;
                        }
                        else
                            bIsErrorInFileDetail = false;
                    } while (iRetryCount <= 3 & bIsErrorInFileDetail);

                    // When the file information cannot be fetched, the file is only logged and
                    // true is returned, so the other files in the batch continue.
                    if (iRetryCount >= 4 || m_cancellationTokenSource.IsCancellationRequested)
                    {

                        string strErrormsg = "Error while Getting Information of file " + cloudDestination.GetDestinationPath() + "/" + strFileName +
                                              " to Download it ";
                        WriteErrorLog(new Exception(strErrormsg), strProjectGuid, strJobGuid,
                                                      sessionId.ToString());
                        return true;
                    }

                    // The name from the fetched information is cleaned only for the temp file and
                    // the filter check. The destination path below keeps the listed strFileName
                    // unchanged.
                    string strFileNameTemp = file.Name;
                    Validator cValidator = new Validator();
                    // Characters that are invalid in Windows file names are replaced, because the
                    // name is used for the local temp file and for the extension filter.
                    cValidator.ReplaceInvalidChar(ref strFileNameTemp, "*:?<>|\\/\"");
                    // A missing modification time becomes the minimum DateTime. With the date
                    // filter on, that falls before any start date, so such a file is skipped.
                    if (CheckFilter(cFilterInfo, file.ModifiedAt.GetValueOrDefault().DateTime, Path.GetExtension(strFileNameTemp), strProjectGuid, strJobGuid, sessionId))
                    {
                        // cloudDestination is this task's own copy, made in
                        // EnumrateAndDownloadFiles, so appending the file name does not change any
                        // other file's path.
                        cloudDestination.SetDestinationPath(cloudDestination.GetDestinationPath() + '/' + strFileName);
                        // An empty version id makes GetStream fetch the current content and makes
                        // the log key the file id.
                        if (!DownLoadFile(cloudDestination, file.Id, "", strFileNameTemp, file.Size.Value, folderObject, boxClient, cFilterInfo,
                                          strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            finally 
            {
                // This is the only Release for the WaitOne in EnumrateAndDownloadFiles. Every path
                // through this method must reach it exactly once, or the loop that starts file
                // tasks stalls.
                this.m_SemaphoreForThreadControl.Release();
            }

            return true;
        }
        /// <summary>
        /// Fetches the file's information and then its version list, each with up to three attempts
        /// and waits of 5, 10 and 20 s. It downloads every non-trashed previous version and then
        /// the current content. Each download gets a fresh destination copy, so cloudDestination
        /// itself stays unchanged. If either lookup fails, the error is logged and true is returned
        /// so the page continues. False comes only from a download that hits the license limit.
        /// </summary>
        private bool DownloadAllVersion(CBoxObject folderObject, string fileId, ICloudDestination cloudDestination, IMigrationFilter cFilterInfo, BoxClient boxClient,
                        string strProjectGuid, string strJobGuid, int sessionId,
                        string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, string strFileName, ReadWriteXml.CSessionInfo cSessionInfo)
        {
            try
            {
                BoxFile file = null;
                string strErrMsg = "";
                int iRetryCount = 1;
                bool bIsErrorInFileDetail = false;

                int miliSecTime = 5000;
                do
                {
                    if (bIsLicenseLimitExcceed || !CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId))
                        break;
                    file = GetFileDetail(boxClient, fileId, ref strErrMsg, strProjectGuid, strJobGuid, sessionId.ToString());
                    if (file == null)
                    {
                        if (strErrMsg == "No Internet")
                        {
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                            CReadWriteJobStatus objJobState = new CReadWriteJobStatus();

                            objJobState.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (!NetworkInterface.GetIsNetworkAvailable() && !m_cancellationTokenSource.IsCancellationRequested)
                                Thread.Sleep(1000);
                            WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                            objJobState.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            ++iRetryCount;
                            bIsErrorInFileDetail = true;
                        }
                        else
                        {
                            ++iRetryCount;
                            bIsErrorInFileDetail = true;
                        }
                        string strErrormessage = "Error while getting File " + cloudDestination.GetDestinationPath() + "/" + strFileName +
                                                        " Information to Get Its Versions " +
                                                        "And Error is " + strErrMsg + " " +
                                                        string.Format("retry Count {0}", iRetryCount);
                        WriteErrorLog(new Exception(strErrormessage), strProjectGuid, strJobGuid, sessionId.ToString());
                        System.Threading.Thread.Sleep(miliSecTime);
                        miliSecTime *= 2;
                    }
                    else
                        bIsErrorInFileDetail = false;
                } while (iRetryCount <= 3 & bIsErrorInFileDetail);

                if (iRetryCount >= 4 || m_cancellationTokenSource.IsCancellationRequested)
                {

                    string strErrormsg = "Error while Getting Information of file " + cloudDestination.GetDestinationPath() + "/" + strFileName +
                                          " to Get Its Versions";
                    WriteErrorLog(new Exception(strErrormsg), strProjectGuid, strJobGuid, sessionId.ToString());
                    return true; ;
                }

                BoxCollection<BoxFileVersion> fileVersions = new BoxCollection<BoxFileVersion>();
                // The wait is reset to 5 s so the version lookup gets its own doubling sequence.
                miliSecTime = 5000;
                do
                {
                    if (bIsLicenseLimitExcceed || !CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid,
                                                                                   strJobGuid, sessionId))
                        break;
                    // On success, GetFileVersion replaces fileVersions through its ref parameter.
                    if (!GetFileVersion(ref fileVersions, boxClient, fileId, ref strErrMsg, strProjectGuid, strJobGuid, sessionId))
                    {
                        if (strErrMsg == "No Internet")
                        {
                            // After a network wait, the collection is replaced with an empty one
                            // before the next attempt.
                            fileVersions = null;
                            fileVersions = new BoxCollection<BoxFileVersion>();
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                            CReadWriteJobStatus objJobState = new CReadWriteJobStatus();

                            objJobState.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (!NetworkInterface.GetIsNetworkAvailable() && !m_cancellationTokenSource.IsCancellationRequested)
                                Thread.Sleep(1000);
                            WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                            objJobState.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            ++iRetryCount;
                            bIsErrorInFileDetail = true;
                        }
                        else
                        {
                            ++iRetryCount;
                            bIsErrorInFileDetail = true;
                        }
                        string strErrormessage = "Error while getting Versions of File " + cloudDestination.GetDestinationPath() + "/" + strFileName + " " +
                                                 string.Format("And Error is {0} retry Count {1}", strErrMsg, iRetryCount);
                        WriteErrorLog(new Exception(strErrormessage), strProjectGuid, strJobGuid, sessionId.ToString());
                        System.Threading.Thread.Sleep(miliSecTime);
                        miliSecTime *= 2;
                    }
                    else
                        bIsErrorInFileDetail = false;
                } while (iRetryCount <= 3 & bIsErrorInFileDetail);

                if (iRetryCount >= 4 || m_cancellationTokenSource.IsCancellationRequested)
                {

                    string strErrormsg = "Error while getting Versions of File " + cloudDestination.GetDestinationPath() + "/" + strFileName;
                    WriteErrorLog(new Exception(strErrormsg), strProjectGuid, strJobGuid, sessionId.ToString());
                    return true; ;
                }
                int iNumberOfRecentVersion = fileVersions.Entries.Count + 1;
                int iNUmberOfDeletedVersions = GetNumberOfDeletedVersions(fileVersions, strProjectGuid, strJobGuid, sessionId);
                Validator cValidator = new Validator();
                // The order of the version list is reversed before the previous versions are
                // downloaded. The current file is then fetched last with the version id "1".
                fileVersions.Entries.Reverse();
                foreach (BoxFileVersion cFileVersion in fileVersions.Entries)
                {
                    if (bIsLicenseLimitExcceed || !CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid,
                                                                                    strJobGuid, sessionId))
                        break;

                    // Trashed versions are skipped.
                    if (!cFileVersion.TrashedAt.HasValue)
                    {

                        ICloudDestination cloudDestinationVersion = new CCloudDestination();
                        cloudDestinationVersion.SetCloudCredential(cloudDestination.GetCloudCredential());
                        cloudDestinationVersion.SetCloudObject(cloudDestination.GetCloudObject());
                        cloudDestinationVersion.SetDestinationPath(cloudDestination.GetDestinationPath());
                        cloudDestinationVersion.SetDetinationType(cloudDestination.GetDestinationType());
                        string strFileNameWithVersion = file.Name;
                        cValidator.ReplaceInvalidChar(ref strFileNameWithVersion, "*:?<>|\\/\"");
                        // The filter uses the current file's modification time and cleaned name
                        // for every version, so either all versions of a file pass the filter or
                        // none do.
                        if (CheckFilter(cFilterInfo, file.ModifiedAt.GetValueOrDefault().DateTime, Path.GetExtension(strFileNameWithVersion), strProjectGuid, strJobGuid, sessionId))
                        {
                            // Every version and the current content get the same destination path,
                            // built from the uncleaned name. Only the version id passed to
                            // DownLoadFile differs between them.
                            cloudDestinationVersion.SetDestinationPath(cloudDestinationVersion.GetDestinationPath() + '/' + file.Name);

                            // The version's own id and size are used, so GetStream fetches that
                            // version and the log entry is keyed by the version id.
                            if (!DownLoadFile(cloudDestinationVersion, fileId, cFileVersion.Id, strFileNameWithVersion, cFileVersion.Size.Value, folderObject, boxClient, cFilterInfo,
                                          strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                                return false;


                        }
                    }
                }
                string strFileNameRecentVersion = file.Name;
                cValidator.ReplaceInvalidChar(ref strFileNameRecentVersion, "*:?<>|\\/\"");
                /* DownLoad Most Recent File */
                if (CheckFilter(cFilterInfo, file.ModifiedAt.GetValueOrDefault().DateTime, Path.GetExtension(strFileNameRecentVersion), strProjectGuid, strJobGuid, sessionId))
                {
                    ICloudDestination cloudDestinationRecentVersion = new CCloudDestination();
                    cloudDestinationRecentVersion.SetCloudCredential(cloudDestination.GetCloudCredential());
                    cloudDestinationRecentVersion.SetCloudObject(cloudDestination.GetCloudObject());
                    cloudDestinationRecentVersion.SetDestinationPath(cloudDestination.GetDestinationPath());
                    cloudDestinationRecentVersion.SetDetinationType(cloudDestination.GetDestinationType());
                    cloudDestinationRecentVersion.SetDestinationPath(cloudDestination.GetDestinationPath() + '/' + file.Name);
                    // The version id "1", like "", tells GetStream and the log to use the file's
                    // current content and the file id itself.
                    if (!DownLoadFile(cloudDestinationRecentVersion, fileId, "1", strFileNameRecentVersion, file.Size.Value, folderObject, boxClient, cFilterInfo,
                                      strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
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
        /// This checks the license quota, downloads the file to a temp path under the job's temp
        /// directory, uploads it to the destination, then records success or failure in the
        /// summary, log and session totals. It returns false only when the storage limit is
        /// reached.
        /// </summary>
        private bool DownLoadFile(ICloudDestination cloudDestination, string fileId, string versionId, string fileName, long fileSize, CBoxObject folderObject, BoxClient userClient,
                                    IMigrationFilter cFilterInfo, string strProjectGuid, string strJobGuid, int sessionId,
                                    string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            string strCopyFileName = fileName;


            // The temp file is named after the cleaned file name, directly inside the job temp
            // folder, with no subfolders.
            string strTempDestinationPath = Path.Combine(m_strTempDirectoryPath, fileName);
            try
            {
                // The size is checked against the remaining licensed storage before any transfer.
                // The storage is added to the license only after a successful upload.
                if (licenseValidator.CheckStorageLeft(fileSize))
                {
                    CReadWriteProgressStatus cReadWriteProgressStatus = new CReadWriteProgressStatus();
                    cReadWriteProgressStatus.WriteOrUpdateJobStatus("Processing File from " + folderObject.GetPath() + "\\" + strCopyFileName + " to " + cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid);

                    CReadWriteCurrentProcessingDetails cReadWriteCurrentDetails = new CReadWriteCurrentProcessingDetails();

                    // The current-file progress entry is keyed by the full destination path. Its
                    // name is the part after the last '/', and the read and write sizes start at
                    // "0".
                    cReadWriteCurrentDetails.AddFileDetail(new CurrentProcessedFileDetail() { FilePath = cloudDestination.GetDestinationPath(), FileName = cloudDestination.GetDestinationPath().Substring(cloudDestination.GetDestinationPath().LastIndexOf('/') + 1), FileSize =fileSize.ToString(), ProcessedSizeRead = "0", ProcessedSizeWrite = "0" }, strProjectGuid, strJobGuid);

                    CFileDetail cFileDetail = new CFileDetail();
                    // The source name joins the Box folder path and the file name with a
                    // backslash, matching the form that UpdateFileDetailAndFolderDetail writes
                    // later.
                    cFileDetail.SourceFileName = folderObject.GetPath() + "\\" + strCopyFileName;
                    cFileDetail.DestinationFileName = cloudDestination.GetDestinationPath();
                    cFileDetail.Status = "Processing";
                    cFileDetail.ErrorDetail = "";
                    string strFileId = "";
                    // Versions are logged under their version id, and the current content under
                    // the file id, so each version gets its own log entry.
                    if (versionId == "" || versionId == "1")
                        strFileId = fileId;
                    else
                        strFileId = versionId;
                    cFileDetail.FileId = strFileId;
                    CReadWriteBackupLog cReadWriteBackupLog = new CReadWriteBackupLog();
                    // A "Processing" entry is added only once per id. Later status updates
                    // overwrite it by key.
                    if (strBackupLogWriteOrNot == "1" && !m_FilesDetails.ContainsKey(strFileId))
                        m_FilesDetails.Add(strFileId, cFileDetail);

                    // At 260 characters or more, the destination path gets the "\\?\" long-path
                    // prefix, and the prefix is added only once.
                    if (strTempDestinationPath.Length >= 260 && !cloudDestination.GetDestinationPath().Contains(@"\\?\"))
                    {
                        string strTemp = @"\\?\" + cloudDestination.GetDestinationPath();
                        cloudDestination.SetDestinationPath(strTemp);
                    }
                    // Counts failed download attempts. The upload step below reuses it, restarting
                    // it at 1.
                    int iRetryCountForDownloadFile = 0;
                    bool bIsError = false;
                    bool bIsFileCreated = false;
                    string strErrMsg = string.Empty;

                    // There are up to five download attempts. Cancellation leaves the loop early.
                    for (int i = 0; i < 5; i++)
                    {
                        CReadWriteCurrentProcessingDetails cReadWriteCurrent = new CReadWriteCurrentProcessingDetails();
                        // Reports 0 read and 0 written before each attempt, so a retry's progress
                        // starts from zero.
                        cReadWriteCurrent.UpdateFileDetail(cloudDestination.GetDestinationPath(), "0", "0", strProjectGuid, strJobGuid, true);
                        // A pause blocks here between attempts. Cancellation leaves bIsError
                        // false, so the file is then reported as Aborted by User.
                        if (!CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath().Substring(cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjectGuid, strJobGuid, sessionId))
                            break;
                        strErrMsg = string.Empty;
                        // There is no wait between these outer attempts. FinalFileDownLoad has its
                        // own inner retries with doubling waits, so one file can see up to five
                        // rounds of those.
                        if (!FinalFileDownLoad(strTempDestinationPath, fileId, versionId, fileSize, userClient, cFilterInfo, ref strErrMsg,
                                               strProjectGuid, strJobGuid, sessionId,cloudDestination))
                        {
                            WriteErrorLog(new Exception("Failed to Download file " + cloudDestination.GetDestinationPath() + "  " +
                                                        string.Format("in FinalFileDownload() And RetryCount {0}", i + 1)), strProjectGuid, strJobGuid, sessionId.ToString());
                            ++iRetryCountForDownloadFile;
                        }
                        else
                        {
                            // In this method, bIsError set to true marks a successful download,
                            // and the upload step below runs only when it is set.
                            bIsError = true;
                            break;
                        }
                    }



                    if (bIsError)
                    {
                        // The upload is tried at most four times, with the counter running from 1
                        // to 4.
                        iRetryCountForDownloadFile = 1;
                        bool iRetry;

                        // A new destination implementation is made for each file, based on the
                        // destination type.
                        ICloudDestinationImplementation cCloudDestinationImplementation = GetDestinationImplementationClass(strProjectGuid, strJobGuid, sessionId.ToString(), cloudDestination);
                        do
                        {
                            // Reports the full size as read and 0 as written before each upload
                            // attempt.
                            cReadWriteCurrentDetails.UpdateFileDetail(cloudDestination.GetDestinationPath(), fileSize.ToString(), "0", strProjectGuid, strJobGuid, true);
                            if (!CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath().Substring(cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjectGuid, strJobGuid, sessionId))
                                break;
                            string strErrorMsg = "";


                            // The non-volatile pause flag goes by ref together with the shared
                            // token. A non-null result means the upload succeeded, and the temp
                            // file is removed at once.
                            if (cCloudDestinationImplementation.CreateFile(cloudDestination.GetDestinationPath(), cloudDestination.GetCloudObject(), strTempDestinationPath, (CMigrationFilter)cFilterInfo, ref strErrorMsg, strProjectGuid, strJobGuid, sessionId.ToString(), ref bisPausedNotVolatile, m_cancellationTokenSource) != null)
                            {
                                if (File.Exists(strTempDestinationPath))
                                    File.Delete(strTempDestinationPath);
                                bIsFileCreated = true;
                                iRetry = false;
                            }
                            else
                            {
                                // Each failed upload is logged with its attempt number, which runs
                                // from 1 to 4 before the counter reaches 5.
                                WriteErrorLog(new Exception("Failed to Download file " + cloudDestination.GetDestinationPath() + "  " + string.Format("in CreateFile() And RetryCount {0}", iRetryCountForDownloadFile)), strProjectGuid, strJobGuid, sessionId.ToString());
                                iRetry = true;
                                ++iRetryCountForDownloadFile;
                            }

                        } while (iRetry && iRetryCountForDownloadFile < 5);

                        // The temp file is removed once the upload attempts are used up, so it
                        // does not remain in the job temp directory.
                        if (iRetryCountForDownloadFile >= 5 && File.Exists(strTempDestinationPath))
                            File.Delete(strTempDestinationPath);
                    }

                    // This branch covers a download that never succeeded, an upload whose attempts
                    // were used up, and a cancellation during either step.
                    if (!bIsError || !bIsFileCreated)
                    {
                        CReadWriteCurrentProcessingDetails cReadWriteCurrent = new CReadWriteCurrentProcessingDetails();

                        // The folder progress key is the path before the last '/'. For example,
                        // "bk/U/Docs/a.txt" gives "bk/U/Docs". One file is counted as processed,
                        // whatever the outcome.
                        cReadWriteCurrent.UpdateFolderDetail(new CurrentProcessedFolderDetail() { FolderPath = cloudDestination.GetDestinationPath().Substring(0, cloudDestination.GetDestinationPath().LastIndexOf('/')), TotalFileCount = "1", ProcessedFileCount = "1" }, strProjectGuid, strJobGuid);
                        // On cancellation the file is logged as "Aborted by User", and it is not
                        // counted as failed or in the session file total.
                        if (!m_cancellationTokenSource.IsCancellationRequested)
                        {
                            lock (lockSessionInfo)
                            {
                                cSessionInfo.lTotalFileCount += 1;
                            }
                            // The per-folder failed count is what later turns the folder's status
                            // into Failed.
                            ++lFailedFileCount;
                            // strErrMsg is passed as the error detail and is never null, so a
                            // failed file always gets an error record in the folder summary.
                            UpdateFileDetailAndFolderDetail(folderObject, strCopyFileName, versionId, strFileId,
                                                            cloudDestination.GetDestinationPath(), "Failed", "0", "1",
                                                            strProjectGuid, strJobGuid, sessionId, strErrMsg, strBackupLogWriteOrNot);
                            if (File.Exists(strTempDestinationPath))
                                File.Delete(strTempDestinationPath);
                            cReadWriteCurrent.RemoveFileDetail(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid);

                        }
                        else
                        {
                            UpdateFileDetailAndFolderDetail(folderObject, strCopyFileName, versionId, strFileId,
                                                            cloudDestination.GetDestinationPath(), "Aborted by User", "0", "0",
                                                            strProjectGuid, strJobGuid, sessionId, null, strBackupLogWriteOrNot);
                            if (File.Exists(strTempDestinationPath))
                                File.Delete(strTempDestinationPath);
                            cReadWriteCurrent.RemoveFileDetail(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid);
                        }
                    }
                    else
                    {
                        CReadWriteCurrentProcessingDetails cReadWriteCurrent = new CReadWriteCurrentProcessingDetails();

                        cReadWriteCurrent.UpdateFolderDetail(new CurrentProcessedFolderDetail() { FolderPath = cloudDestination.GetDestinationPath().Substring(0, cloudDestination.GetDestinationPath().LastIndexOf('/')), TotalFileCount = "1", ProcessedFileCount = "1" }, strProjectGuid, strJobGuid);
                        if (bIsError & bIsFileCreated)
                        {
                            lock (lockLTotalBackupInFolder)
                            {
                                // The file's bytes are added to the folder total first and then to
                                // the session totals, each under its own lock.
                                lTotalBackupSize += fileSize;
                            }

                            lock (lockSessionInfo)
                            {
                                cSessionInfo.lTotalBackupSize += fileSize;
                                cSessionInfo.lTotalSuccessFileCount += 1;
                            }

                            ++lSuccessFileCount;
                            // Null error detail means no error record is attached, and the "1"/"0"
                            // strings add one success to the folder summary.
                            UpdateFileDetailAndFolderDetail(folderObject, strCopyFileName, versionId, strFileId,
                                                            cloudDestination.GetDestinationPath(), "Completed", "1", "0",
                                                            strProjectGuid, strJobGuid, sessionId, null, strBackupLogWriteOrNot);
                            licenseValidator.AddStorage(fileSize);
                            if (File.Exists(strTempDestinationPath))
                                File.Delete(strTempDestinationPath);
                            cReadWriteCurrent.RemoveFileDetail(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid);
                        }
                    }


                }
                else
                {
                    CReadWriteBackupSummary cReadWrite = new CReadWriteBackupSummary();
                    // The limit is recorded on the folder path, the part before the last '/', so
                    // the folder summary shows why the backup stopped there.
                    cReadWrite.UpdateFolderStatus(cloudDestination.GetDestinationPath().Substring(0, cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjectGuid, strJobGuid, sessionId.ToString(), "License Limit Exceeded", DateTime.Now.ToString());
                    WriteErrorLog(new Exception("License Limit Exceeded"), strProjectGuid, strJobGuid, sessionId.ToString());
                    // Setting the flag makes every loop stop starting new work. Returning false
                    // passes the stop up through the version methods.
                    bIsLicenseLimitExcceed = true;
                    m_strErrMsg = "License Limit Exceeded";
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
        /// Counts the versions that have a trashed time. An empty collection or an exception gives
        /// 0.
        /// </summary>
        private int GetNumberOfDeletedVersions(BoxCollection<BoxFileVersion> boxFileVersionCollection, string strProjectGuid, string strJobGuid, int sessionId)
        {
            int iDeletedVersions = 0;
            try
            {
                foreach (BoxFileVersion cFileVersion in boxFileVersionCollection.Entries)
                {
                    if (cFileVersion.TrashedAt.HasValue)
                        ++iDeletedVersions;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }

            return iDeletedVersions;
        }
        /// <summary>
        /// Returns true when the file should be backed up. The date test keeps files whose
        /// modification time lies within the start and end dates, including both ends. When
        /// file-type filtering is on, a non-empty include list decides alone: only listed
        /// extensions pass. Otherwise, any listed exclude extension rejects the file.
        /// </summary>
        private bool CheckFilter(IMigrationFilter cFilterInfo, DateTime fileModificationDate, string fileExtension, string strProjectGuid, string strJobGuid, int sessionId)
        {
            try
            {
                if (cFilterInfo.GetDateModificationCheck())
                {
                    if (fileModificationDate < cFilterInfo.GetStartDate() || fileModificationDate > cFilterInfo.GetEndDate())
                        return false;
                }

                if (cFilterInfo.GetFileTypeCheck())
                {
                    if (cFilterInfo.GetIncludeFileType() != "")
                    {
                        // Entries are split on commas and compared by their Path.GetExtension
                        // value, ignoring case. So "report.PDF" and ".pdf" both match a ".pdf"
                        // file, but an entry "pdf" yields an empty extension and matches only
                        // files with no extension.
                        string[] strExtensions = cFilterInfo.GetIncludeFileType().Split(',');
                        bool bIsFileTpeMatched = false;
                        foreach (string strextension in strExtensions)
                        {
                            if (Path.GetExtension(strextension).ToLower() == fileExtension.ToLower())
                                bIsFileTpeMatched = true;
                        }
                        return bIsFileTpeMatched;
                    }
                    else
                    {
                        string[] strExluceFileTypes = cFilterInfo.GetExcludeFileType().Split(',');
                        foreach (string strExcludeFileType in strExluceFileTypes)
                        {
                            if (Path.GetExtension(strExcludeFileType).ToLower() == fileExtension.ToLower())
                                return false;

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            // Reached when no rule rejected the file, and also after a logged exception, in which
            // case the file is included.
            return true;

        }

        /// <summary>
        /// Writes the current content or one version into the temp path. Files under 20 MiB take
        /// one ranged request with up to four attempts, waiting 5, 10, 20 and 40 s. Larger files
        /// loop over 20 MiB ranges, and the retry count and wait are shared by all ranges of the
        /// file. It returns false on cancellation before the data is complete, and on an exception,
        /// after deleting the temp file and joining the exception messages into rstrErrMsg.
        /// </summary>
        private bool FinalFileDownLoad(string strTempDestinationPath, string fileId, string versionId, long fileSize, BoxClient userClient,
                                        IMigrationFilter cFilterInfo, ref string rstrErrMsg, string strProjectGuid,
                                        string strJobGuid, int sessionId, ICloudDestination cloudDestination)
        {
            try
            {
                // Files smaller than 20 MiB are fetched in one request. Larger files are fetched
                // in 20 MiB ranges. For example, a 50 MiB file uses the ranges 0–20, 20–40 and
                // 40–50 MiB.
                int iLengthOfFile = 20 * 1024 * 1024;
                int iRetryCount = 0;
                bool bIsError = false;
                string strErrMsg = "";
                int miliSecTime = 5000;
                int iChunckCount = 0;
                if (fileSize < iLengthOfFile)
                {
                    // OpenOrCreate opens an existing temp file without truncating it, and a newly
                    // opened stream starts at position 0.
                    using (FileStream fileStream = new FileStream(strTempDestinationPath, FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        long downloadSize = fileStream.Position;
                        do
                        {
                            if (!CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath().Substring(0, cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjectGuid, strJobGuid, sessionId))
                                break;
                            // The write position is reset before each retry, so a partial earlier
                            // attempt is overwritten rather than appended to.
                            fileStream.Position = downloadSize;
                            // Offsets 0 and fileSize make GetStream request bytes 0 to fileSize -
                            // 1. A zero-byte file gives 0 and 0, which GetStream treats as a
                            // whole-file request.
                            if (GetAndCopyStream(userClient, versionId, fileId, cFilterInfo, strProjectGuid, strJobGuid,
                                                 sessionId, ref strErrMsg, fileStream, fileStream.Position, 0, fileSize,strTempDestinationPath))
                                return true;
                            if (strErrMsg == "No Internet")
                            {
                                WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                                CReadWriteJobStatus objJobState = new CReadWriteJobStatus();

                                objJobState.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                                // The network check comes after each 1 s sleep, so this wait
                                // always lasts at least one second.
                                while (!m_cancellationTokenSource.IsCancellationRequested)
                                {
                                    Thread.Sleep(1000);
                                    if (NetworkInterface.GetIsNetworkAvailable())
                                        break;
                                }
                                WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                                objJobState.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            }
                            WriteErrorLog(new Exception("Error While Getting Stream or Copying Stream  to File " + cloudDestination.GetDestinationPath() + " " +
                                                        string.Format("from 0 to {0} and Retry count {1}", fileSize, iRetryCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                            // With the counter starting at 0 and the loop running while it is at
                            // most 3, there are four attempts. A fourth failure leaves 4, which
                            // the check below treats as failed.
                            ++iRetryCount;
                            bIsError = true;
                            Thread.Sleep(miliSecTime);
                            miliSecTime *= 2;
                        } while (iRetryCount <= 3 && bIsError != false);

                        if (iRetryCount >= 4 || m_cancellationTokenSource.IsCancellationRequested)
                        {
                            rstrErrMsg = "Error While Getting Stream or Copying Stream in All " +
                                                       string.Format("Retries from 0 to {0} And File {1}", fileSize, cloudDestination.GetDestinationPath());
                            if (File.Exists(strTempDestinationPath))
                                File.Delete(strTempDestinationPath);
                            return false;
                        }
                        else
                            return true;
                    }

                }
                else
                {
                    long iStreamstart = 0;
                    // A file of exactly 20 MiB takes this path. Its first range ends at fileSize,
                    // so the loop stops after a single request.
                    long iStreamEnd = iLengthOfFile;
                    using (FileStream fileStream = new FileStream(strTempDestinationPath, FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        do
                        {
                            if (!CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath().Substring(0, cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjectGuid, strJobGuid, sessionId))
                                break;
                            // The stream's position after the previous range is where this range's
                            // bytes begin.
                            long iFileWritePosition = fileStream.Position;

                            do
                            {
                                if (!CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath().Substring(0, cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjectGuid, strJobGuid, sessionId))
                                    break;
                                // Each retry of a chunk rewinds to where that chunk started in the
                                // temp file.
                                fileStream.Position = iFileWritePosition;

                                // iStreamEnd is passed as an exclusive end, and GetStream
                                // subtracts 1. For example, the second range of a 50 MiB file
                                // requests bytes 20 MiB to 40 MiB - 1.
                                if (GetAndCopyStream(userClient, versionId, fileId, cFilterInfo, strProjectGuid, strJobGuid,
                                                      sessionId, ref strErrMsg, fileStream, fileStream.Position, iStreamstart, iStreamEnd,cloudDestination.GetDestinationPath()))
                                {
                                    CReadWriteCurrentProcessingDetails cReadWriteCurrent = new CReadWriteCurrentProcessingDetails();
                                    // This reports the size of the range just written to the
                                    // progress details.
                                    cReadWriteCurrent.UpdateFileDetail(cloudDestination.GetDestinationPath(), ((iStreamEnd - iStreamstart) + 1).ToString(), "0", strProjectGuid, strJobGuid, false);
                                    break;
                                }
                                if (strErrMsg == "No Internet")
                                {
                                    WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                                    CReadWriteJobStatus objJobState = new CReadWriteJobStatus();

                                    objJobState.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                                    while (!m_cancellationTokenSource.IsCancellationRequested)
                                    {
                                        Thread.Sleep(1000);
                                        if (NetworkInterface.GetIsNetworkAvailable())
                                            break;
                                    }
                                    WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                                    objJobState.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                                }
                                WriteErrorLog(new Exception("Error While Getting Stream or Copying Stream  to File " + cloudDestination.GetDestinationPath() + " " +
                                                        string.Format("from 0 to {0} and Retry count {1}", fileSize, iRetryCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                                // This counter is not reset between ranges, so four failed
                                // attempts across the whole file end the download.
                                ++iRetryCount;
                                bIsError = true;
                                Thread.Sleep(miliSecTime);
                                miliSecTime *= 2;
                            } while (iRetryCount <= 3 && bIsError != false);


                            if (iRetryCount >= 4 || m_cancellationTokenSource.IsCancellationRequested)
                            {
                                rstrErrMsg = "Error While Getting Stream or Copying Stream  " +
                                                            string.Format("in All Retries from {0} to {1} ", iStreamstart, iStreamEnd) + "And File " + cloudDestination.GetDestinationPath();
                                break;
                            }

                            // The last chunk ends exactly at fileSize, which ends the loop.
                            if (iStreamEnd == fileSize)
                                break;
                            iChunckCount = iChunckCount + 1;
                            int iProgressStatus = iChunckCount % 2;


                            // The next range starts where the last one ended.
                            iStreamstart = iStreamEnd;

                            // The final range is shortened to the bytes that remain.
                            if (fileSize - iStreamEnd < iLengthOfFile)
                                iStreamEnd += (fileSize - iStreamEnd);
                            else
                                iStreamEnd += iLengthOfFile;
                        } while (iStreamEnd <= fileSize);
                    }
                    // A cancellation that stopped before the last range leaves a partial file,
                    // which is deleted so it is not uploaded.
                    if (m_cancellationTokenSource.IsCancellationRequested && iStreamEnd != fileSize)
                    {
                        if (File.Exists(strTempDestinationPath))
                            File.Delete(strTempDestinationPath);
                        return false;
                    }
                    else
                        return true;

                }
            }
            catch (Exception ex)
            {
                if(File.Exists(strTempDestinationPath))
                File.Delete(strTempDestinationPath);
                // The messages of the exception and all its inner exceptions are joined into
                // rstrErrMsg, which DownLoadFile stores as the file's error detail.
                rstrErrMsg = ex.Message;
                Exception innerException = ex.InnerException;
                while (innerException != null)
                {
                    rstrErrMsg = rstrErrMsg + "  " + innerException.Message;
                    innerException = innerException.InnerException;
                }
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
                return false;
            }

        }
        /// <summary>
        /// Blocks on the Box download call and returns the response stream, or null when it fails.
        /// An empty version id or "1" means the current content, so the version argument is null.
        /// The request timeout is the filter's timeout in minutes.
        /// </summary>
        private Stream GetStream(string VersionId, string fileId, BoxClient boxClient,
                                IMigrationFilter cFilterInfo, long startOffset, long endOffset,
                                string strProjectGuid, string strJobGuid, int sessionId, ref string strErrMsg)
        {
            try
            {
                Stream streamTemp = null;
                if (VersionId == "" || VersionId == "1")
                {
                    // Offsets of 0 and 0 request the whole file. A ranged request passes endOffset
                    // - 1 because the range end given to DownloadAsync is inclusive.
                    if (startOffset == 0 && endOffset == 0)
                        streamTemp = boxClient.FilesManager.DownloadAsync(fileId, null, TimeSpan.FromMinutes(Convert.ToInt32(cFilterInfo.GetTimeOut())), null, null, null, null).Result;
                    else
                        streamTemp = boxClient.FilesManager.DownloadAsync(fileId, null, TimeSpan.FromMinutes(Convert.ToInt32(cFilterInfo.GetTimeOut())), startOffset, endOffset - 1, null, null).Result;

                }
                else
                {
                    // A real version id is passed through, so Box serves that version's bytes with
                    // the same range rules.
                    if (startOffset == 0 && endOffset == 0)
                        streamTemp = boxClient.FilesManager.DownloadAsync(fileId, VersionId, TimeSpan.FromMinutes(Convert.ToInt32(cFilterInfo.GetTimeOut())), null, null, null, null).Result;
                    else
                        streamTemp = boxClient.FilesManager.DownloadAsync(fileId, VersionId, TimeSpan.FromMinutes(Convert.ToInt32(cFilterInfo.GetTimeOut())), startOffset, endOffset - 1, null, null).Result;
                }


                return streamTemp;
            }
            catch (Exception ex)
            {
                // An unavailable network is reported as "No Internet" so callers can wait for
                // connectivity instead of counting a plain failure.
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    strErrMsg = "No Internet";
                    return null;
                }
                else
                    WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return null;

        }


        /// <summary>
        /// Builds the final log entry for one file or version and buffers it when logging is on. It
        /// then updates the folder's summary with the success and fail increments as strings, the
        /// folder's running size and, when errorDetail is not null, an error record. The folder is
        /// identified by the destination path up to its last '/'.
        /// </summary>
        private void UpdateFileDetailAndFolderDetail(CBoxObject folderObject, string fileName, string versionId, string fileId, string destinationPath, string fileStatus,
                                                     string successFileCount, string failFileCount, string strProjectGuid, string strJobGuid, int sessionID, string errorDetail, string strBackupLogWriteOrNot)
        {

            try
            {
                CFileDetail cFileDetail = new CFileDetail();
                CReadWriteBackupLog cReadWrite = new CReadWriteBackupLog();
                cFileDetail.SourceFileName = folderObject.GetPath() + "\\" + fileName;
                cFileDetail.DestinationFileName = destinationPath;
                cFileDetail.Status = fileStatus;
                cFileDetail.ErrorDetail = errorDetail;

                string strFileId = "";
                if (versionId == "" || versionId == "1")
                    strFileId = fileId;
                else
                    strFileId = versionId;

                cFileDetail.FileId = strFileId;


                if (strBackupLogWriteOrNot == "1")
                {
                    // Writing through the indexer replaces the Processing entry with the same key
                    // instead of adding a duplicate.
                    m_FilesDetails[strFileId] = cFileDetail;
                    // The log buffer is written out and cleared every 5000 entries to limit memory
                    // use on large folders.
                    if (m_FilesDetails.Count == 5000)
                    {
                        cReadWrite.WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionID.ToString());
                        m_FilesDetails.Clear();
                    }

                }



                CReadWriteBackupSummary cReadWriteSummary = new CReadWriteBackupSummary();
                CErrorDetail cErrorDetail = new CErrorDetail();
                // Failures pass a non-null message and so get an error record. Successes and
                // aborts pass null and get none.
                if (errorDetail != null)
                {
                    cErrorDetail.FileName = Path.GetFileName(cFileDetail.SourceFileName);
                    cErrorDetail.ErrorInfo = cFileDetail.ErrorDetail;
                }
                else
                    cErrorDetail = null;
                long lTotalBackedupSize = 0;
                lock (lockLTotalBackupInFolder)
                {
                    // The size is copied under its lock, because other download tasks may be
                    // adding to it at the same time.
                    lTotalBackedupSize = lTotalBackupSize;
                }
                cReadWriteSummary.UpdateFolderDetail(successFileCount, failFileCount, cErrorDetail, destinationPath.Substring(0, destinationPath.LastIndexOf('/')), strProjectGuid, strJobGuid, sessionID.ToString(),lTotalBackedupSize.ToString());
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionID.ToString());
            }
        }
        /// <summary>
        /// Works like DownloadAllVersion but downloads at most numberofRecentVersions items in
        /// total, counting the current content as one. Previous versions are downloaded first, each
        /// with its own destination copy, and the current content last. Lookup failures are logged
        /// and return true, while a license stop returns false.
        /// </summary>
        private bool DownLoadMostRecentVersions(CBoxObject folderObject, string fileId, ICloudDestination cloudDestination, IMigrationFilter cFilterInfo, BoxClient boxClient, int numberofRecentVersions,
                        string strProjectGuid, string strJobGuid, int sessionId,
                        string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, string strFileName, ReadWriteXml.CSessionInfo cSessionInfo)
        {
            try
            {
                BoxFile file = null;
                string strErrMsg = "";
                int iRetryCount = 1;
                bool bIsErrorInFileDetail = false;

                int miliSecTime = 5000;
                do
                {
                    if (bIsLicenseLimitExcceed || !CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId))
                        break;
                    file = GetFileDetail(boxClient, fileId, ref strErrMsg, strProjectGuid, strJobGuid, sessionId.ToString());
                    if (file == null)
                    {
                        if (strErrMsg == "No Internet")
                        {
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                            CReadWriteJobStatus objJobState = new CReadWriteJobStatus();

                            objJobState.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (!NetworkInterface.GetIsNetworkAvailable() && !m_cancellationTokenSource.IsCancellationRequested)
                                Thread.Sleep(1000);
                            WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                            objJobState.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            ++iRetryCount;
                            bIsErrorInFileDetail = true;
                        }
                        else
                        {
                            ++iRetryCount;

                            bIsErrorInFileDetail = true;
                        }
                        string strErrormessage = "Error while getting File " + cloudDestination.GetDestinationPath() + "/" + strFileName +
                                                        " Information to Get Its Versions " +
                                                        "And Error is " + strErrMsg + " " +
                                                        string.Format("retry Count {0}", iRetryCount);
                        WriteErrorLog(new Exception(strErrormessage), strProjectGuid, strJobGuid, sessionId.ToString());
                        System.Threading.Thread.Sleep(miliSecTime);
                        miliSecTime *= 2;
                    }
                    else
                        bIsErrorInFileDetail = false;
                } while (iRetryCount <= 3 & bIsErrorInFileDetail);

                if (iRetryCount >= 4 || m_cancellationTokenSource.IsCancellationRequested)
                {
                    string strErrormsg = "Error while Getting Information of file " + cloudDestination.GetDestinationPath() + "/" + strFileName +
                                          " to Get Its Versionsin All Retries";
                    WriteErrorLog(new Exception(strErrormsg), strProjectGuid, strJobGuid, sessionId.ToString());
                    return true; ;
                }
                BoxCollection<BoxFileVersion> fileVersions = new BoxCollection<BoxFileVersion>();
                miliSecTime = 5000;
                do
                {
                    if (bIsLicenseLimitExcceed || !CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId))
                        break;
                    if (!GetFileVersion(ref fileVersions, boxClient, fileId, ref strErrMsg, strProjectGuid, strJobGuid, sessionId))
                    {
                        if (strErrMsg == "No Internet")
                        {
                            fileVersions = null;
                            fileVersions = new BoxCollection<BoxFileVersion>();
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                            CReadWriteJobStatus objJobState = new CReadWriteJobStatus();

                            objJobState.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (!NetworkInterface.GetIsNetworkAvailable() && !m_cancellationTokenSource.IsCancellationRequested)
                                Thread.Sleep(1000);
                            WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                            objJobState.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            ++iRetryCount;
                            bIsErrorInFileDetail = true;
                        }
                        else
                        {
                            ++iRetryCount;
                            bIsErrorInFileDetail = true;
                        }
                        string strErrormessage = "Error while getting Versions of File " + cloudDestination.GetDestinationPath() + "/" + strFileName + " " +
                                                 string.Format("And Error is {0} retry Count {1}", strErrMsg, iRetryCount);
                        WriteErrorLog(new Exception(strErrormessage), strProjectGuid, strJobGuid, sessionId.ToString());
                        System.Threading.Thread.Sleep(miliSecTime);
                        miliSecTime *= 2;
                    }
                    else
                        bIsErrorInFileDetail = false;
                } while (iRetryCount <= 3 & bIsErrorInFileDetail);

                if (iRetryCount >= 4 || m_cancellationTokenSource.IsCancellationRequested)
                {

                    string strErrormsg = "Error while getting Versions of File " + cloudDestination.GetDestinationPath() + "/" + strFileName + "in All Retries";
                    WriteErrorLog(new Exception(strErrormsg), strProjectGuid, strJobGuid, sessionId.ToString());
                    return true; ;
                }
                // The count of versions includes the current file, hence the + 1, and trashed
                // versions are subtracted.
                int iNumberOfRecentVersion = fileVersions.Entries.Count + 1;
                int iNUmberOfDeletedVersions = GetNumberOfDeletedVersions(fileVersions, strProjectGuid, strJobGuid, sessionId);
                int iNumberOfVersions = iNumberOfRecentVersion - iNUmberOfDeletedVersions;
                Validator cValidator = new Validator();
                // For example, five non-trashed previous versions give iNumberOfVersions 6. With 3
                // requested, Reverse(0, 2) swaps the first two entries. The loop downloads those
                // two, dropping the request to 1 and the count to 4, then stops. The current
                // content is third.
                if (iNumberOfVersions < numberofRecentVersions)
                    fileVersions.Entries.Reverse(0, iNumberOfVersions - 1);
                else
                    fileVersions.Entries.Reverse(0, numberofRecentVersions - 1);
                foreach (BoxFileVersion cFileVersion in fileVersions.Entries)
                {
                    if (!CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId) || bIsLicenseLimitExcceed)
                        break;

                    if (!cFileVersion.TrashedAt.HasValue)
                    {
                        // Only the current file is wanted, so no previous version is downloaded.
                        if (numberofRecentVersions == 1 || iNumberOfVersions == 1)
                            break;

                        string strFileNameWithVersion = file.Name;
                        cValidator.ReplaceInvalidChar(ref strFileNameWithVersion, "*:?<>|\\/\"");
                        if (CheckFilter(cFilterInfo, file.ModifiedAt.GetValueOrDefault().DateTime, Path.GetExtension(strFileNameWithVersion), strProjectGuid, strJobGuid, sessionId))
                        {
                            ICloudDestination cloudDestinationVersion = new CCloudDestination();
                            cloudDestinationVersion.SetCloudCredential(cloudDestination.GetCloudCredential());
                            cloudDestinationVersion.SetCloudObject(cloudDestination.GetCloudObject());
                            cloudDestinationVersion.SetDestinationPath(cloudDestination.GetDestinationPath());
                            cloudDestinationVersion.SetDetinationType(cloudDestination.GetDestinationType());
                            cloudDestinationVersion.SetDestinationPath(cloudDestinationVersion.GetDestinationPath() + '/' + file.Name);

                            if (!DownLoadFile(cloudDestinationVersion, fileId, cFileVersion.Id, file.Name, cFileVersion.Size.Value, folderObject, boxClient, cFilterInfo,
                                          strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                                return false;
                            // Both counters fall with each download, so the loop stops once only
                            // the current content is left to fetch.
                            --numberofRecentVersions;
                            --iNumberOfVersions;
                        }
                    }
                }
                string strFileNameRecentVersion = file.Name;
                cValidator.ReplaceInvalidChar(ref strFileNameRecentVersion, "*:?<>|\\/\"");
                /* DownLoad Most Recent File */
                --numberofRecentVersions;
                if (CheckFilter(cFilterInfo, file.ModifiedAt.GetValueOrDefault().DateTime, Path.GetExtension(strFileNameRecentVersion), strProjectGuid, strJobGuid, sessionId))
                {
                    // cloudDestination is this task's own copy. The current content's path uses
                    // the cleaned name, while the versions above use file.Name.
                    cloudDestination.SetDestinationPath(cloudDestination.GetDestinationPath() + '/' + strFileNameRecentVersion);
                    // The version id "1" selects the current content and keys the log entry by the
                    // file id.
                    if (!DownLoadFile(cloudDestination, fileId, "1", file.Name, file.Size.Value, folderObject, boxClient, cFilterInfo,
                                      strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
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
        /// Fetches one page of at most 1000 entries for the folder whose id is stored by SetUserId,
        /// and advances strNextMarker by ref. When the request throws, the marker stays as it was,
        /// nothing is queued from this call, and false comes back. strErrMsg then carries the
        /// joined exception messages and the stack trace.
        /// </summary>
        private bool GetFilesAndFoldersOfFolder(BoxClient userClient, CBoxObject folderObject, List<CBoxObject> childFolders,
                                                ref string strNextMarker, ref string strErrMsg)
        {

            try
            {
                BoxCollectionMarkerBased<BoxItem> cCollection = null;

                // Folder items are listed in pages of 1000. A null marker requests the first page,
                // and a null NextMarker means there are no more pages.
                if (strNextMarker == null)
                    cCollection = userClient.FoldersManager.GetFolderItemsMarkerBasedAsync(folderObject.GetUserId(), 1000, null, null, false, null, null, null, null).Result;
                else
                    cCollection = userClient.FoldersManager.GetFolderItemsMarkerBasedAsync(folderObject.GetUserId(), 1000, strNextMarker, null, false, null, null, null, null).Result;
                // The marker is saved before the entries are processed, so the caller can ask for
                // the next page even if this page held only folders.
                strNextMarker = cCollection.NextMarker;

                List<BoxItem> fileCollectionTemp = new List<BoxItem>();
                foreach (var entry in cCollection.Entries)
                {
                    // Files for this page are queued as one batch, and subfolders are collected
                    // for later traversal.
                    if (entry.Type == "file")
                    {
                        fileCollectionTemp.Add(entry);
                    }
                    else
                    {
                        CBoxObject cBoxObject = new CBoxObject();
                        // The entry's id goes into SetUserId, which is what the next listing
                        // passes as the folder to list. SetId keeps the parent's GetId, which
                        // StartBackup uses as the user id for connecting.
                        cBoxObject.SetUserId(entry.Id);
                        cBoxObject.SetCheckState(folderObject.GetCheckState());
                        cBoxObject.SetLastModification(entry.ModifiedAt.GetValueOrDefault().UtcDateTime);
                        cBoxObject.SetName(entry.Name);
                        // Child paths are joined with the platform separator, which the
                        // enumerators later split on to build the '/' destination path.
                        cBoxObject.SetPath(Path.Combine(folderObject.GetPath(), entry.Name));
                        cBoxObject.SetSize(0);
                        cBoxObject.SetTypeString("folder");
                        cBoxObject.SetId(folderObject.GetId());
                        childFolders.Add(cBoxObject);
                    }

                }

                lock (lockQueue)
                {
                    // The page's file list is queued even when it is empty, so the consumer's
                    // first-page wait always ends.
                    boxCollections.Enqueue(fileCollectionTemp);
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                Exception innerException = ex;
                while (innerException.InnerException != null)
                {
                    strErrMsg = strErrMsg + " " + innerException.InnerException.Message;
                    innerException = innerException.InnerException;
                }
                strErrMsg = strErrMsg + " " + ex.StackTrace;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts one DownloadVersion task per file in the page, each with its own destination copy
        /// set to the folder's path. A semaphore slot is taken before each start. The method waits
        /// for every started task before returning, so pages never overlap. A license stop or
        /// cancellation only stops new starts, and tasks already started are still awaited.
        /// </summary>
        private bool EnumrateAndDownloadFiles(List<BoxItem> files, CBoxObject folderObject, ICloudDestination cloudDestination,
                                              IMigrationFilter migrationFilter, BoxClient boxClient,
                                              string strProjectGuid, string strJobGuid, int sessionId,
                                              string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, ReadWriteXml.CSessionInfo cSessionInfo,string destinationPath)
        {
            try
            {
                List<Task> taskList = new List<Task>();
                foreach (var file in files)
                {
                    if (bIsLicenseLimitExcceed)
                        break;
                    var fileTemp = file;
                    // A separate copy per file is needed because DownloadVersion appends the file
                    // name to the destination path, and two tasks run at once.
                    ICloudDestination cloudDestinationTemp = new CCloudDestination();
                    cloudDestinationTemp.SetCloudCredential(cloudDestination.GetCloudCredential());
                    cloudDestinationTemp.SetCloudObject(cloudDestination.GetCloudObject());
                    cloudDestinationTemp.SetDestinationPath(destinationPath);
                    cloudDestinationTemp.SetDetinationType(cloudDestination.GetDestinationType());


                    // Cancellation stops new starts, and the tasks already running are still
                    // awaited below.
                    if (!CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId))
                        break;
                    // This wait blocks the file loop while two downloads are in flight. The
                    // matching Release is in DownloadVersion's finally block, so every started
                    // task returns its slot whether it succeeds, fails or throws.
                    m_SemaphoreForThreadControl.WaitOne();
                    // fileTemp is captured so that each task keeps its own file id.
                    taskList.Add(Task.Run(() => DownloadVersion(folderObject, fileTemp.Id, cloudDestinationTemp, migrationFilter, boxClient,
                                    strProjectGuid, strJobGuid, sessionId,
                                    strBackupLogWriteOrNot, licenseValidator, file.Name, cSessionInfo)));
                }
                // Blocks until every task of the page has finished, which keeps the next page and
                // the folder's final status after all of this page's results.
                Task.WhenAll(taskList).Wait();
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }



            return true;
        }

        /// <summary>
        /// Loads the file's versions into fileVersions by ref. Any failure returns false. The
        /// message is set to "No Internet" only when the network is down, so callers can wait for
        /// it to return.
        /// </summary>
        public bool GetFileVersion(ref BoxCollection<BoxFileVersion> fileVersions, BoxClient boxClient, string fileId, ref string strErrMsg, string strProjectGuid,
                                    string strJobGuid, int sessionId)
        {
            try
            {
                // At most 100 versions are requested for each file.
                fileVersions = boxClient.FilesManager.ViewVersionsAsync(fileId, null, 0, 100, true).Result;
            }
            catch (Exception ex)
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    strErrMsg = "No Internet";
                    return false;
                }
                else
                    WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString()); return false;
            }
            return true;
        }


        /// <summary>
        /// Opens the stream for the given range and copies it into fileStream at filePosition. Each
        /// copy attempt waits at most the filter timeout. It returns false only when a copy attempt
        /// fails while no network is available, with strErrMsg set to "No Internet" so the caller
        /// waits for connectivity.
        /// </summary>
        private bool GetAndCopyStream(BoxClient userClient, string versionId, string fileId, IMigrationFilter cFilterInfo,
                                       string strProjectGuid, string strJobGuid, int sessionId, ref string strErrMsg, FileStream fileStream,
                                       long filePosition, long startOffset, long endOfset, string destinationPath)
        {

            try
            {
                using (Stream streamTemp = GetStream(versionId, fileId, userClient, cFilterInfo, startOffset, endOfset, strProjectGuid,
                                                strJobGuid, sessionId, ref strErrMsg))
                {
                    if (streamTemp != null)
                    {
                        bool isError = false;
                        int iRetryCount = 0;

                        do
                        {

                            if (!CheckCancellationAndPauseStatus(Path.GetDirectoryName(destinationPath), strProjectGuid, strJobGuid, sessionId))
                                break;
                            // Every attempt rewinds to the same start position so that a failed
                            // partial copy is overwritten.
                            fileStream.Position = filePosition;
                            if (streamTemp.CanTimeout)
                                streamTemp.ReadTimeout = Convert.ToInt32(cFilterInfo.GetTimeOut() * 60 * 1000);
                            Task copyTask = streamTemp.CopyToAsync(fileStream);
                            // The copy is waited on for at most the timeout. Any status other than
                            // RanToCompletion counts as a failed attempt.
                            copyTask.Wait(Convert.ToInt32(cFilterInfo.GetTimeOut() * 60 * 1000));
                            if (copyTask.Status != TaskStatus.RanToCompletion)
                            {
                                WriteErrorLog(new Exception(string.Format("Error While Copying Content to File from {0} to {1} and", startOffset, endOfset) +
                                                            string.Format("Retry count {0}", iRetryCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                                if (!NetworkInterface.GetIsNetworkAvailable())
                                {
                                    strErrMsg = "No Internet";
                                    return false;
                                }
                                ++iRetryCount;
                                isError = true;

                            }
                            else
                                return true;
                        } while (iRetryCount <= 3 && isError != false);

                        if (iRetryCount >= 4 || m_cancellationTokenSource.IsCancellationRequested)
                            return true;

                    }
                    else
                        return true;

                }
            }
            catch (Exception ex)
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    strErrMsg = "No Internet";
                    return true; 
                }
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
                return true;
            }
            return true;
        }

        /// <summary>
        /// This returns false only when cancellation has been requested. While the job is paused,
        /// it blocks, polling every 2 s, and marks the folder and session Paused. On resume it
        /// marks them Running or Processing again.
        /// </summary>
        private bool CheckCancellationAndPauseStatus(string strDestinationPath, string strProjectGuid, string strJobGuid, int sessionId)
        {
            try
            {
                if (this.m_cancellationTokenSource.IsCancellationRequested)
                {
                    // The message is what StartBackup hands back to its caller when the run ends.
                    m_strErrMsg = "Aborted By User";
                    return false;
                }
                if (bIsPaused)
                {
                    CReadWriteBackupSummary cReadWriteSummary = new CReadWriteBackupSummary();
                    // The folder's summary status and the session status both show Paused while
                    // the loop below waits.
                    cReadWriteSummary.UpdateFolderStatus(strDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Paused", "");
                    CReadWriteJobHistory cReadWriteJobHistory = new CReadWriteJobHistory();
                    cReadWriteJobHistory.UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Paused");
                    while (bIsPaused && !m_cancellationTokenSource.IsCancellationRequested)
                        Thread.Sleep(2000);
                    if (!m_cancellationTokenSource.IsCancellationRequested)
                    {
                        cReadWriteJobHistory.UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Running");
                        cReadWriteSummary.UpdateFolderStatus(strDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Processing", "");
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
        /// The caller file, member and line are filled in by the compiler attributes and passed to
        /// the logger.
        /// </summary>
        private void WriteErrorLog(Exception exception, string strProjectGuid, string strJobGuid, string strSessionId, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            try
            {
                // Inner exception messages are appended without a separator. Only the outer
                // exception's stack trace is added, and an exception created but never thrown has
                // none, so only the label follows.
                string strError = exception.Message;

                Exception innerException = exception;
                while (innerException.InnerException != null)
                {
                    strError += innerException.InnerException.Message;
                    innerException = innerException.InnerException;
                }
                strError += "StackTrace" + exception.StackTrace;
                // The logger is called under a lock because several download tasks write errors at
                // the same time.
                lock (lockErrorLogFile)
                {
                    CLogger.GetInstance().WriteErrorLog(strError, strProjectGuid, strJobGuid, strSessionId, file, member, line);
                }
            }
            catch (Exception ex)
            {
                // If logging itself throws, the failure is written to the trace output instead.
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Fetches the file's information and blocks until it arrives. On failure it returns null.
        /// It sets strErrMsg to "No Internet" only when the network is down, and otherwise logs the
        /// exception and leaves strErrMsg as it was.
        /// </summary>
        private BoxFile GetFileDetail(BoxClient boxClient, string fileId, ref string strErrMsg, string strProjectGuid,
                                        string strJobGuid, string strSessionId)
        {
            try
            {
                BoxFile file = boxClient.FilesManager.GetInformationAsync(fileId, null, null, null).Result;
                if (file != null)
                    return file;
            }
            catch (Exception ex)
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    strErrMsg = "No Internet";
                    return null;
                }
                else
                    WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
                return null;
            }
            return null;
        }

        /// <summary>
        /// Producer for the folder's page queue, run as a background task per folder. It requests
        /// pages until Box returns no next marker. The retry count and the doubling wait are shared
        /// by all pages, so four failed requests in total, with waits of 5, 10, 20 and 40 s, end
        /// the listing. It lowers m_taskStatus to report Failed or PartiallyComplete.
        /// </summary>
        public void GetFilesAndFolders(BoxClient userClient, CBoxObject folderObject, List<CBoxObject> childFolders,
                                       string strProjectGuid, string strJobGuid, int sessionId, string destinationPath)
        {
            try
            {

                int iRetryCount = 1;
                bool bIsErrorInPage = false;
                int iPagCount = 0;
                int miliSecTime = 5000;
                string strNextMarker = null;

                do
                {
                    if (m_cancellationTokenSource.IsCancellationRequested)
                        break;
                    do
                    {
                        if (m_cancellationTokenSource.IsCancellationRequested)
                            break;
                        string strErrMsg = "";
                        if (!GetFilesAndFoldersOfFolder(userClient, folderObject, childFolders, ref strNextMarker, ref strErrMsg))
                        {
                            // When the network is down, the job is marked NoInternet until it
                            // returns or the job is cancelled. The failed request still counts as
                            // one of the four.
                            if (!NetworkInterface.GetIsNetworkAvailable())
                            {
                                WriteErrorLog(new Exception("No Internet "), strProjectGuid, strJobGuid, sessionId.ToString());
                                CReadWriteJobStatus objJobState = new CReadWriteJobStatus();

                                objJobState.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                                while (!NetworkInterface.GetIsNetworkAvailable() && !m_cancellationTokenSource.IsCancellationRequested)
                                    Thread.Sleep(1000);
                                objJobState.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                                WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                            }
                            WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder " + destinationPath +
                                                        string.Format("And Error is {0} And Retry Count {1}", strErrMsg, iRetryCount) +
                                                        string.Format("And  till Page Count {0}", iPagCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                            ++iRetryCount;
                            bIsErrorInPage = true;
                            System.Threading.Thread.Sleep(miliSecTime);
                            miliSecTime *= 2;
                        }
                        else
                            bIsErrorInPage = false;
                    } while (bIsErrorInPage && iRetryCount < 5);

                    // A failure on the very first page means nothing was listed, so the whole
                    // folder is marked Failed. A failure on a later page keeps what was already
                    // queued and marks the folder PartiallyComplete.
                    if (iRetryCount >= 5 && iPagCount == 0)
                    {
                        // After a first-page failure, the marker is still null, because the failed
                        // request never assigned it, so the outer loop ends as well.
                        WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder " + destinationPath +
                                                    string.Format(" In All Retries till Page Count {0}", iPagCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                        CReadWriteBackupSummary cReadWrite = new CReadWriteBackupSummary();
                        cReadWrite.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                        lock (lockTaskStatus)
                        {
                            m_taskStatus = EnumTaskStatus.Failed;
                        }
                    }
                    else if (iRetryCount >= 5)
                    {
                        // Clearing the marker ends the outer page loop, so no further pages are
                        // requested after a page has used up its retries.
                        strNextMarker = null;
                        WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder " + destinationPath +
                                                    string.Format(" In All Retries till Page Count {0}", iPagCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                        lock (lockTaskStatus)
                        {
                            m_taskStatus = EnumTaskStatus.PartiallyComplete;
                        }
                    }
                    // The page count appears in the log messages and distinguishes a first-page
                    // failure from a later one.
                    ++iPagCount;

                } while (strNextMarker != null);



            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }

        }
        /// <summary>
        /// The timer reads the job status every 2 s, starting at once, so pause and resume requests
        /// take effect while the backup runs.
        /// </summary>
        private void CreateTimer(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                // The first callback runs at once and then every 2000 ms on a pool thread.
                // Callbacks can overlap if a status read takes longer than the period.
                m_timerToTrackPauseAndResume = new System.Threading.Timer(new TimerCallback((object e) =>
                {
                    Tracker(strProjectGuid, strJobGuid, strSessionId);
                }), null, 0, 2000);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        /// <summary>
        /// Called by the kill timer every 2 s. It only reads the job state and cancels the shared
        /// token when a stop was requested.
        /// </summary>
        private void KillJob(string strProjectGuid, string strJobGuid, string strSessionId)
        {

            try
            {
                CReadWriteJobStatus cReadWrite = new CReadWriteJobStatus();
                // A Stoping job state cancels every loop that checks the token, and the state
                // is reset to Ready so the request is handled once.
                if (cReadWrite.ReadJobStatus(strProjectGuid, strJobGuid) == EnumJobState.Stoping)
                {
                    m_cancellationTokenSource.Cancel();
                    cReadWrite.WriteOrUpdateJobStatus(EnumJobState.Ready, strProjectGuid, strJobGuid);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }

        }
        private void CreateTimerTOKillProcess(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                // This runs independently of the pause timer at the same 2 s period, so a stop
                // request is seen even while the job is paused.
                m_timerToKillProcess = new System.Threading.Timer(new TimerCallback((object e) =>
                {
                    KillJob(strProjectGuid, strJobGuid, strSessionId);
                }), null, 0, 2000);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        /// <summary>
        /// Called by the pause timer every 2 s. Only the Paused and Resuming states change the
        /// flags, and any other state leaves them as they are.
        /// </summary>
        private void Tracker(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                CReadWriteJobStatus cReadWrite = new CReadWriteJobStatus();
                EnumJobState jobState = cReadWrite.ReadJobStatus(strProjectGuid, strJobGuid);
                if (jobState == EnumJobState.Paused)
                {
                    this.bIsPaused = true;
                    // A non-volatile copy of the pause flag is kept because CreateFile takes it by
                    // ref, which a volatile field cannot be passed as.
                    this.bisPausedNotVolatile = true;
                }
                else if (jobState == EnumJobState.Resuming)
                {
                    this.bIsPaused = false;
                    this.bisPausedNotVolatile = false;
                    // Resuming is turned into Running right away, so the resume is handled once
                    // and later polls leave the flags alone.
                    cReadWrite.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
        }



        /// <summary>
        /// Returns a new implementation for Azure or S3 based on the destination type. Any other
        /// type, or an exception while building it, gives null.
        /// </summary>
        private ICloudDestinationImplementation GetDestinationImplementationClass(string strProjectGuid, string strJobGuid, string strSessionId, ICloudDestination cloudDestination)
        {
            try
            {
                if (cloudDestination.GetDestinationType() == EnumDestinationType.backupToAzureBlobStorage)
                    return new CAzureDestinationImplementation(cloudDestination.GetCloudCredential());
                else if (cloudDestination.GetDestinationType() == EnumDestinationType.BackupToAWSS3)
                    return new CAWSDestinationImplementation(cloudDestination.GetCloudCredential());

            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
            return null;
        }
        #endregion

    }
}

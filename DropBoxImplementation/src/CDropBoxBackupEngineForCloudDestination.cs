/*
 * Backs up selected Dropbox folders to an AWS S3 or Azure Blob Storage destination. Each file, or
 * each chosen revision of it, is downloaded into a per-job temp folder, uploaded, and then deleted
 * locally. StartBackup walks the selected folders. For each folder, a background listing task
 * pushes pages of entries into a shared queue while the calling thread takes pages off it and
 * starts file downloads, gated by a semaphore with two free slots. Downloads pass through
 * DownLoadVersion, the revision helpers, DownLoadFile and FinalFileDownload, which fetches content
 * in 50MB ranges. Two timers poll the job status file every two seconds to set the pause flags and
 * to cancel, and every loop watches both through CheckCancellationAndPauseStatus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Chilkat;
using CloudInterfaces;
using DestinationImplementation;
using ReadWriteXml;
using Task = System.Threading.Tasks.Task;
namespace DropBoxImplementation
{
    /// <summary>
    /// Holds all per-run state in instance fields: counters, the page queue, the listing status,
    /// the log buffer, pause flags, timers and the cancellation source. Folder enumeration resets
    /// most of these fields at the start of each folder, so only one folder can be in progress at a
    /// time. The cancellation source is created with the instance and is never replaced, so once
    /// cancelled it stays cancelled.
    /// </summary>
    public class CDropBoxBackupEngineForCloudDestination : ICloudBackupEngineForCloudDestination
    {
        /// <summary>
        /// Guards queueJsonObjects, which the listing task fills and the enumerating thread drains.
        /// </summary>
        private Object lockQueue = new object();
        /// <summary>
        /// Guards m_taskStatus, which the listing task writes and the enumerators read when waiting
        /// for the first page and when choosing the folder status.
        /// </summary>
        private Object lockTaskStatus = new object();
        /// <summary>
        /// Serialises calls into the shared logger from WriteErrorLog, because download tasks,
        /// timers and the listing task can all log at once.
        /// </summary>
        private Object lockErrorLogFile = new object();
        /// <summary>
        /// Guards the CSessionInfo totals that parallel download tasks update in DownLoadFile.
        /// </summary>
        private Object lockSessionInfo = new object();
        /// <summary>
        /// Guards lTotalBackupSize between the add in DownLoadFile and the read in
        /// UpdateFileDetailAndFolderDetail.
        /// </summary>
        private Object lockTotalbackupInFOlder = new object();
        /// <summary>
        /// Message handed back through StartBackup's ref parameter. It is set to "Aborted By User"
        /// by the cancellation check and to "License Limit Exceeded" by DownLoadFile. Otherwise it
        /// stays empty.
        /// </summary>
        private volatile string m_strErrMsg = "";
        /// <summary>
        /// Bytes uploaded for the current folder. It is reset when each folder starts and written
        /// into the folder's summary row as the backed-up size after every finished file.
        /// </summary>
        private long lTotalBackupSize;
        /// <summary>
        /// Files of the current folder that were uploaded. Together with the failed count and the
        /// listing status, this decides whether the folder is marked Completed or Failed.
        /// </summary>
        private volatile int lSuccessFileCount;
        /// <summary>
        /// Files of the current folder that failed while the run was not cancelled. Any non-zero
        /// value marks the folder Failed.
        /// </summary>
        private volatile int lFailedFileCount;
        /// <summary>
        /// Cancelled only by KillJob when the job status file asks to stop. Every loop checks it,
        /// and it is passed to the destination's CreateDirectory and CreateFile calls.
        /// </summary>
        private volatile CancellationTokenSource m_CancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Listing pages waiting to be processed. Each is the parsed list_folder response with its
        /// "entries" array, read by the enumerators and cleared when each folder starts.
        /// </summary>
        private Queue<JsonObject> queueJsonObjects = new Queue<JsonObject>();
        /// <summary>
        /// Outcome of the current folder's listing. It is reset to Complete per folder, set to
        /// Failed when no page could be fetched, and set to PartiallyComplete when paging stopped
        /// after some pages.
        /// </summary>
        private EnumTaskStatus m_taskStatus;
        /// <summary>
        /// Backup-log entries buffered per file and keyed by path. The buffer is written out when
        /// it reaches 5000 entries and at the end of each folder, and only when the backup log is
        /// enabled.
        /// </summary>
        private Dictionary<string, CFileDetail> m_FilesDetails = new Dictionary<string, CFileDetail>();
        /// <summary>
        /// Starts as the executable's folder, but StartBackup replaces it with strTempPath plus the
        /// job GUID before any file is downloaded.
        /// </summary>
        private string m_strTempDirectoryPath = Path.GetDirectoryName(Application.ExecutablePath);
        /// <summary>
        /// Two slots are free at the start, which caps concurrent file downloads at two. The
        /// maximum of five only comes into play if Release is called more often than WaitOne.
        /// </summary>
        private Semaphore m_SemaphoreForThreadControl = new Semaphore(2, 5);
        /// <summary>
        /// Set and cleared only by Tracker from the timer thread. Check points read it and block
        /// while it is true.
        /// </summary>
        private volatile bool bIsPaused = false;
        /// <summary>
        /// Holds the same value as bIsPaused. This field is the one passed by reference into the
        /// destination's CreateFile during uploads.
        /// </summary>
        private bool bIsPausedNotVolatile = false;
        /// <summary>
        /// Set once by DownLoadFile when storage is exhausted. It is never cleared, so every later
        /// loop check stops the run.
        /// </summary>
        private volatile bool bIsLicenseLimitExceed = false;
        /// <summary>
        /// Pause tracker timer started in StartBackup. It runs Tracker every two seconds.
        /// </summary>
        private System.Threading.Timer m_timerToTrackPauseAndResume;
        /// <summary>
        /// Kill timer started in StartBackup. It runs KillJob every two seconds.
        /// </summary>
        private System.Threading.Timer m_timerToKillProcess;
        /// <summary>
        /// Set in StartBackup for AWS S3 and Azure Blob Storage destinations. It is used only by
        /// AddProgressStatusAndCreateFolder to create each destination folder, while uploads get a
        /// separate instance per file.
        /// </summary>
        private ICloudDestinationImplementation m_DestinationImplementation = null;
        /// <summary>
        /// Runs one backup session. It prepares the job temp folder and starts both polling timers,
        /// picks the folder-creating destination and resolves the team admin once. It then
        /// processes each selected Dropbox object according to its check state: full hierarchy, or
        /// current folder only. Objects with any other check state are skipped. The loop ends on
        /// cancellation, on the licence flag, or on a false return from an enumerator. Exceptions
        /// are logged rather than thrown. After a normal finish, strErrMsg gets m_strErrMsg and the
        /// temp folder is deleted.
        /// </summary>
        public void StartBackup(ICloudConnection dropBoxConnection, List<ICloudObject> sourceSelectedObjects, IMigrationFilter cFilterInfo, ICloudDestination cloudDestination, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, ref string strErrMsg, CSessionInfo cSessionInfo, string strTempPath)
        {
            // Any exception here ends the whole session and goes to WriteErrorLog. In that case
            // strErrMsg is left as the caller passed it.
            try
            {
                // A progress-detail file left over from an earlier run is removed first, so stale
                // entries do not show up in this session's progress.
                string strPauseSignalFilePath = CPathHandle.GetCurrentProgreesDetailPath(strProjectGuid, strJobGuid);
                if (File.Exists(strPauseSignalFilePath))
                {
                    File.Delete(strPauseSignalFilePath);
                }

                m_strTempDirectoryPath = strTempPath;
                // Temp files go in a folder per job, so concurrent jobs do not share download
                // paths. The folder is deleted with its contents at the end of the run.
                m_strTempDirectoryPath = Path.Combine(m_strTempDirectoryPath, strJobGuid);


                // Directory.CreateDirectory also creates any missing parent folders of the temp
                // path.
                if (!Directory.Exists(m_strTempDirectoryPath))
                {
                    Directory.CreateDirectory(m_strTempDirectoryPath);
                }
                // Both timers start before enumeration, and their first tick runs at once. A pause
                // or stop already recorded in the status file is therefore picked up before the
                // first folder.
                CreateTimer(strProjectGuid, strJobGuid, sessionId.ToString());

                // The session id is passed as text because the timer callbacks only use it for log
                // and status calls.
                CreateTimerTOKillProcess(strProjectGuid, strJobGuid, sessionId.ToString());

                // The destination is chosen once for folder creation. Uploads get their own
                // instance per file from GetDestinationImplementationClass.
                if (cloudDestination.GetDestinationType() != EnumDestinationType.BackupToDisk)
                {
                    // Only AWS S3 and Azure Blob Storage assign the folder-creating implementation
                    // here.
                    if (cloudDestination.GetDestinationType() == EnumDestinationType.BackupToAWSS3)
                    {
                        m_DestinationImplementation = new CAWSDestinationImplementation(cloudDestination.GetCloudCredential());
                    }
                    else if (cloudDestination.GetDestinationType() == EnumDestinationType.backupToAzureBlobStorage)
                    {
                        m_DestinationImplementation = new CAzureDestinationImplementation(cloudDestination.GetCloudCredential());
                    }
                }
                // The connection must be a CDropBoxConnection, or the cast throws and the catch
                // below ends the session.
                CDropBoxConnection dropBoxCon = (CDropBoxConnection)dropBoxConnection;
                string strAuthAdmin = string.Empty;
                string strErrorMsgg = string.Empty;
                // The result of this lookup is not checked. If strAuthAdmin stays empty, each
                // team-folder request looks the admin up again, because the helpers get
                // strAuthAdmin by value and their lookup is not kept.
                dropBoxCon.GetAuthenticatedAdmin(ref strErrorMsgg, ref strAuthAdmin);

                // Each selected object is cast to CDropBoxObject. Any other ICloudObject type
                // throws and ends the session through the catch.
                foreach (CDropBoxObject dropBoxObject in sourceSelectedObjects)
                {
                    // The licence flag and cancellation are checked before each selected folder.
                    // Either one ends the loop for all remaining selections.
                    if (bIsLicenseLimitExceed == false && CheckCancellationAndPauseStatus("", strProjectGuid, strJobGuid, sessionId))
                    {
                        // Full-hierarchy selections visit the folder and then every subfolder
                        // beneath it, depth first.
                        if (dropBoxObject.GetCheckState() == DownloadType.DownloadWithFullHierarchy)
                        {
                            if (!EnumurateFullHierarchy(dropBoxCon, dropBoxObject, cFilterInfo, cloudDestination, strProjectGuid, strJobGuid, sessionId, strAuthAdmin, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                            {
                                break;
                            }
                        }
                        else if (dropBoxObject.GetCheckState() == DownloadType.DownloadCurrentFolderOnly)
                        {
                            if (!EnumurateOnlyCurrentFolder(dropBoxCon, dropBoxObject, cFilterInfo, cloudDestination, strProjectGuid, strJobGuid, sessionId, strAuthAdmin, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                // Copied before cleanup, so the caller sees an abort or licence message even when
                // every folder finished.
                strErrMsg = m_strErrMsg;
                // The recursive delete also removes any temp file left behind by a failed download
                // or upload in this job.
                if (Directory.Exists(m_strTempDirectoryPath))
                {
                    Directory.Delete(m_strTempDirectoryPath, true);
                }
            }
            catch (Exception ex)
            {
                // Written to the job's error log with the session id as text, the same as every
                // other log call in this class.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
        }
        /// <summary>
        /// Backs up one folder and then each of its subfolders by recursion. It builds the
        /// destination path from the destination root and the source Windows path, creates the
        /// destination folder, and writes a progress entry and a Processing summary row. It then
        /// starts the listing task and consumes its pages, launching file downloads and collecting
        /// subfolder entries. Once all pages are done, it flushes the log buffer, sets the folder
        /// status, and recurses into the collected subfolders with the same shared fields.
        /// </summary>
        private bool EnumurateFullHierarchy(CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, IMigrationFilter migrationFilter, ICloudDestination cloudDestination, string strProjectGuid, string strJobGuid, int sessionId, string strAuthAdmin, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            try
            {
                // Counters, queue, status and the log buffer are instance fields shared by every
                // folder. They are reset at the start of each folder, so folders must be processed
                // one after another, never in parallel.
                lTotalBackupSize = 0;
                lSuccessFileCount = 0;
                lFailedFileCount = 0;
                lock (lockQueue)
                {
                    queueJsonObjects.Clear();
                }
                lock (lockTaskStatus)
                {
                    m_taskStatus = EnumTaskStatus.Complete;
                }
                m_FilesDetails.Clear();
                // Starts from the destination root. For a subfolder, the Windows path already
                // holds every parent name, so the full path is rebuilt from the root each time.
                string destinationPath = cloudDestination.GetDestinationPath();
                // The Windows-style source path is split on backslashes and appended with '/'. For
                // example, destination "backup" with source "Team\Docs" gives "backup/Team/Docs".
                string[] arrSplittedPaths = dropBoxObject.GetWindowPath().Split(Path.DirectorySeparatorChar);
                for (int l = 0; l < arrSplittedPaths.Length; l++)
                {
                    destinationPath += "/" + arrSplittedPaths[l];
                }

                // The copy keeps the root destination path, not the per-folder destinationPath.
                // Per-file paths are built later from the destinationPath argument passed to
                // DownLoadVersion.
                ICloudDestination cloudDestinationTemp = new CCloudDestination();
                cloudDestinationTemp.SetCloudCredential(cloudDestination.GetCloudCredential());
                cloudDestinationTemp.SetCloudObject(cloudDestination.GetCloudObject());
                cloudDestinationTemp.SetDestinationPath(cloudDestination.GetDestinationPath());
                cloudDestinationTemp.SetDetinationType(cloudDestination.GetDestinationType());
                // If the destination folder cannot be created, a Failed summary row is written.
                // Returning true lets the remaining selected folders still be processed.
                if (AddProgressStatusAndCreateFolder(dropBoxObject, cloudDestinationTemp.GetCloudObject(), strProjectGuid, strJobGuid, sessionId, cSessionInfo, ref destinationPath, (CMigrationFilter)migrationFilter) == null)
                {
                    CReadWriteBackupSummary readWriteBackupSummary = new CReadWriteBackupSummary();
                    CFolderDetail folderDetail = new CFolderDetail();
                    folderDetail.SourcePath = dropBoxObject.GetWindowPath();
                    folderDetail.DestinationPath = destinationPath;
                    folderDetail.SuccessFileCount = "0";
                    folderDetail.FailFileCount = "0";
                    folderDetail.Status = "Failed";
                    folderDetail.ErrorDetails = null;
                    // The Failed row uses destinationPath as its FolderId, the same key every
                    // later status update looks up.
                    folderDetail.FolderId = destinationPath;
                    folderDetail.FolderProcessedEndTime = DateTime.Now.ToString();
                    folderDetail.TotalSizeBackup = "0";
                    readWriteBackupSummary.WriteBackupSummary(folderDetail, strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }
                // The current-processing entry for this folder starts at zero files and is removed
                // once all of its pages are handled.
                CReadWriteCurrentProcessingDetails detail = new CReadWriteCurrentProcessingDetails();
                CurrentProcessedFolderDetail cFolder = new CurrentProcessedFolderDetail();
                cFolder.FolderPath = destinationPath;
                int index = destinationPath.LastIndexOf('/');
                // The folder name is the text after the last '/'. For "backup/Team/Docs" it is
                // "Docs".
                cFolder.FolderName = destinationPath.Substring(index + 1);
                cFolder.TotalFileCount = "0";
                cFolder.ProcessedFileCount = "0";
                detail.AddFolderDetail(cFolder, strProjectGuid, strJobGuid);
                CReadWriteBackupSummary readWriteSummaryObject = new CReadWriteBackupSummary();
                CFolderDetail cFolderDetail = new CFolderDetail();
                cFolderDetail.SourcePath = dropBoxObject.GetWindowPath();
                cFolderDetail.DestinationPath = destinationPath;
                cFolderDetail.SuccessFileCount = "0";
                cFolderDetail.FailFileCount = "0";
                // The row starts as Processing. UpdateFolderStatus replaces the status once the
                // folder ends, and file results add to its counts in between.
                cFolderDetail.Status = "Processing";
                cFolderDetail.ErrorDetails = null;
                cFolderDetail.FolderId = destinationPath;
                cFolderDetail.FolderProcessedEndTime = "";
                cFolderDetail.TotalSizeBackup = "0";
                readWriteSummaryObject.WriteBackupSummary(cFolderDetail, strProjectGuid, strJobGuid, sessionId.ToString());

                // Subfolder entries from every page collect here. They are visited only after this
                // folder's status has been written.
                List<CDropBoxObject> listFolderObject = new List<CDropBoxObject>();

                // Listing runs on its own task and fills the queue page by page while this thread
                // consumes it. The shared queue is only touched under lockQueue.
                Task listingTask = Task.Run(() =>
                {
                    GetFilesAndFolders(dropBoxConnection, dropBoxObject, strAuthAdmin, sessionId, strProjectGuid, strJobGuid, destinationPath);
                });
                int iCountQueueItems = 0;
                // The local status starts as Processing. It is overwritten at once from
                // m_taskStatus, which was reset to Complete above.
                EnumTaskStatus status = EnumTaskStatus.Processing;
                lock (lockQueue)
                {
                    iCountQueueItems = queueJsonObjects.Count;
                }

                lock (lockTaskStatus)
                {
                    status = m_taskStatus;
                }
                // This waits, checking once a second, until the listing task has queued its first
                // page or marked the listing Failed. Without it the consumer loop below would see
                // an empty queue and end the folder at once.
                while ((iCountQueueItems == 0) && (status != EnumTaskStatus.Failed))
                {
                    // A cancel ends the wait early. The consumer loop then keeps draining pages
                    // until the listing task ends, but starts no downloads, because each entry
                    // check returns false.
                    if (m_CancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }
                    Thread.Sleep(1000);
                    lock (lockQueue)
                    {
                        iCountQueueItems = queueJsonObjects.Count;
                    }
                    lock (lockTaskStatus)
                    {
                        status = m_taskStatus;
                    }

                }
                // Returning here means this folder's subfolders are never visited, since none were
                // collected.
                if (status == EnumTaskStatus.Failed)
                {
                    readWriteSummaryObject.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                    return true;
                }
                // The consumer stops once the listing task has finished and the queue is empty.
                while (queueJsonObjects.Count() != 0 || listingTask.IsCompleted == false)
                {
                    // A licence stop leaves the loop without waiting for the listing task, so
                    // later pages are not read.
                    if (bIsLicenseLimitExceed == true)
                    {
                        break;
                    }
                    // json stays null when the queue is briefly empty while listing continues. The
                    // loop then sleeps a second and polls again.
                    JsonObject json = null;
                    lock (lockQueue)
                    {
                        if (queueJsonObjects.Count != 0)
                        {
                            json = queueJsonObjects.Dequeue();
                        }
                    }
                    if (json == null)
                    {
                        Thread.Sleep(1000);
                        continue;
                    }

                    // A page without entries, such as the empty object ChilkatApiCallForListing
                    // returns after an exception, starts no work.
                    int size = json.SizeOfArray("entries");
                    int i = 0;
                    // Tasks collects only this page's downloads, so the wait below covers one page
                    // at a time.
                    List<Task> Tasks = new List<Task>();
                    while (i < size)
                    {
                        // Pause is checked per entry, so a pause stops new files from starting
                        // while the downloads already running finish.
                        if (bIsLicenseLimitExceed == true || CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                        {
                            break;
                        }
                        json.I = i;
                        string type = json.StringOf("entries[i].\".tag\"");
                        string strFileName = json.StringOf("entries[i].name");
                        string strLastModificationDate = json.StringOf("entries[i].client_modified");
                        string strRev = json.StringOf("entries[i].rev");
                        long fileSize = Convert.ToInt64(json.StringOf("entries[i].size"));
                        // The index moves on before the entry is handled, so a break on the next
                        // check skips the rest of the page.
                        i++;
                        // Any tag other than "file" is handled as a subfolder in the branch below.
                        if (type == "file")
                        {
                            // Each file download takes a semaphore slot before its task starts.
                            // With an initial count of 2, at most two files download at once.
                            // DownLoadVersion releases the slot in its finally block, so every
                            // WaitOne must be matched by exactly one task that reaches that
                            // finally.
                            m_SemaphoreForThreadControl.WaitOne();
                            // The lambda captures strFileName, fileSize and
                            // strLastModificationDate, which are declared inside the loop body, so
                            // each task sees its own entry's values. The bool result of
                            // DownLoadVersion is not read.
                            Tasks.Add(Task.Run(() =>
                            {
                                return DownLoadVersion(dropBoxConnection, dropBoxObject, cloudDestinationTemp, strFileName, fileSize, strLastModificationDate, strProjectGuid, strJobGuid, sessionId, strAuthAdmin, migrationFilter, strBackupLogWriteOrNot, licenseValidator, cSessionInfo, destinationPath);

                            }));
                        }
                        else
                        {
                            CDropBoxObject cDropBoxObject = new CDropBoxObject();
                            cDropBoxObject.SetName(json.StringOf("entries[i].name"));
                            // Child folders carry the parent's check state, folder type and user,
                            // so the team admin or user header chosen for the parent also applies
                            // to them.
                            cDropBoxObject.SetPath(dropBoxObject.GetPath() + "/" + json.StringOf("entries[i].name"));
                            // Path.Combine joins with the platform separator, which matches the
                            // Split on DirectorySeparatorChar used when the destination path is
                            // built.
                            cDropBoxObject.SetWindowPath(Path.Combine(dropBoxObject.GetWindowPath(), json.StringOf("entries[i].name")));
                            cDropBoxObject.SetCheckState(dropBoxObject.GetCheckState());
                            cDropBoxObject.SetSize(0);
                            cDropBoxObject.SetTypeString("Folder");
                            cDropBoxObject.SetFolderType(dropBoxObject.GetFolderType());
                            cDropBoxObject.SetUserID(dropBoxObject.GetUserID());
                            // The entry id is stored on the child object. Listing and downloads
                            // address the folder by its path.
                            cDropBoxObject.SetId(json.StringOf("entries[i].id"));
                            listFolderObject.Add(cDropBoxObject);
                        }
                    }
                    // All downloads from this page finish before the next page is dequeued. This
                    // keeps the folder counters and the backup log complete before the folder
                    // status is written.
                    Task.WhenAll(Tasks).Wait();
                }

                // The current-processing entry is removed before the status is decided, whatever
                // the outcome.
                new CReadWriteCurrentProcessingDetails().RemoveFolderDetail(destinationPath, strProjectGuid, strJobGuid);


                // One timestamp is shared by the status row and the log flush of this folder.
                string strHistoryLogTimeStamp = DateTime.Now.ToString();

                // The backup log is written only when this setting is exactly "1".
                if (strBackupLogWriteOrNot == "1")
                {
                    // Any entries still buffered are flushed when the folder ends. The buffer is
                    // shared, so it must be empty before the next folder starts.
                    if (m_FilesDetails.Count != 0)
                    {
                        new CReadWriteBackupLog().WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionId.ToString());
                        m_FilesDetails.Clear();
                    }
                }

                // After a licence stop, the row keeps the "License Limit Exceeded" status that
                // DownLoadFile wrote for the folder of the file it refused, and no session folder
                // count changes.
                if (bIsLicenseLimitExceed == false)
                {
                    // An aborted folder is counted neither as a success nor as a failure in the
                    // session totals.
                    if (m_CancellationTokenSource.IsCancellationRequested)
                    {
                        readWriteSummaryObject.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Aborted By User", strHistoryLogTimeStamp);
                    }
                    else
                    {
                        EnumTaskStatus taskStatus = EnumTaskStatus.Processing;
                        lock (lockTaskStatus)
                        {
                            taskStatus = m_taskStatus;
                        }

                        // A folder counts as a success only while the listing status is Complete
                        // and no file failed. Any failed file, or a partial listing, marks it
                        // Failed.
                        if (lSuccessFileCount == 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.Complete)
                        {
                            readWriteSummaryObject.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Completed", strHistoryLogTimeStamp);
                            ++cSessionInfo.lTotalSuccessFolderCount;
                        }
                        else if (lSuccessFileCount != 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.Complete)
                        {
                            readWriteSummaryObject.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Completed", strHistoryLogTimeStamp);
                            ++cSessionInfo.lTotalSuccessFolderCount;

                        }
                        else if ((lSuccessFileCount != 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.PartiallyComplete) || (lSuccessFileCount == 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.PartiallyComplete) || lFailedFileCount != 0)
                        {
                            readWriteSummaryObject.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", strHistoryLogTimeStamp);
                            // The session failure count is incremented without lockSessionInfo.
                            // This runs on the enumerating thread after the page tasks have been
                            // awaited.
                            ++cSessionInfo.lTotalailFolderCount;
                        }
                    }
                }

                // Subfolders are only recursed into after this folder's files are done and its
                // status is written. A false result from any subfolder ends the whole hierarchy.
                foreach (var folderObject in listFolderObject)
                {
                    // Checked before each subfolder, so a cancel or licence stop ends the walk
                    // without starting the next subfolder.
                    if (bIsLicenseLimitExceed == true || CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                    {
                        break;
                    }
                    // The recursive call gets cloudDestinationTemp, whose path is still the root.
                    // Recursion depth equals the depth of the folder tree.
                    if (EnumurateFullHierarchy(dropBoxConnection, folderObject, migrationFilter, cloudDestinationTemp, strProjectGuid, strJobGuid, sessionId, strAuthAdmin, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                    {
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                // An exception in one folder is logged and true is returned, so StartBackup and
                // any parent walk go on with the next folder.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }

            return true;

        }
        /// <summary>
        /// Writes a start message and asks the destination to create the folder for destinationPath
        /// under cloudObject. It returns the created destination object, or null when creation
        /// failed, and callers treat null as a failed folder. cSessionInfo is not used.
        /// </summary>
        private ICloudObject AddProgressStatusAndCreateFolder(CDropBoxObject folderObject, ICloudObject cloudObject, string strProjectGuid, string strJobGuid, int sessionId, CSessionInfo cSessionInfo, ref string destinationPath, CMigrationFilter migrationFilter)
        {
            ICloudObject cloudObjectItem = null;
            try
            {
                string strErrMsg = "";
                CReadWriteProgressStatus progressStatusObject = new CReadWriteProgressStatus();
                // The start message names the Dropbox path, while the later message names the
                // destination path after CreateDirectory has run.
                progressStatusObject.WriteOrUpdateJobStatus("Start Processing folder " + folderObject.GetPath(), strProjectGuid, strJobGuid);

                // The cancellation source is handed over so the destination call can see a stop
                // request.
                cloudObjectItem = m_DestinationImplementation.CreateDirectory(ref destinationPath, cloudObject, folderObject, migrationFilter, ref strErrMsg, strProjectGuid, strJobGuid, sessionId.ToString(), m_CancellationTokenSource);
                if (cloudObjectItem == null)
                {
                    // The destination's error text goes into the log. The caller writes the Failed
                    // summary row.
                    WriteErrorLog(new Exception("Error while Creating Folder in Destination \n Error :" + strErrMsg + " "), strProjectGuid, strJobGuid, sessionId.ToString());
                    return null;
                }
                else
                {
                    progressStatusObject.WriteOrUpdateJobStatus("Creating folder " + destinationPath + " in Local....", strProjectGuid, strJobGuid);
                }
            }
            catch (Exception ex)
            {
                // If an exception comes after a successful CreateDirectory, the created object is
                // still returned, so the folder is not marked failed.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }

            return cloudObjectItem;
        }
        /// <summary>
        /// Requests the first page of a one-level listing of dropBoxObject's path from the Dropbox
        /// files/list_folder endpoint. It returns the parsed response, or null on a connect, token,
        /// admin, transport or HTTP error, with strErrMsg describing the problem. Deleted entries,
        /// media info and explicit share details are left out, and mounted folders are included.
        /// </summary>
        private JsonObject ChilkatApiCallForListing(ref string strStatusCode, CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, string strAuthAdmin, ref string strErrMsg)
        {
            JsonObject jsonObj = new JsonObject();
            try
            {
                Rest restCall = new Rest();
                bool bAutoReconnect = true;
                int port = 443;
                bool bTls = true;
                // Connects to the API host over TLS on port 443 with automatic reconnect. The
                // request below then gives the full URL.
                bool success = restCall.Connect("api.dropboxapi.com/", port, bTls, bAutoReconnect);

                if (success != true)
                {
                    strErrMsg = "Error while Making Connection with Dropbox before Sending Request to Get Files And Folders of folder" + dropBoxObject.GetPath() + "And Method Name :ChilkatApiCallForListing()";
                    return null;
                }
                JsonObject jsonData = new JsonObject();
                jsonData.UpdateString("path", dropBoxObject.GetPath());
                // With recursive false only direct children come back. Deeper levels are listed by
                // separate calls from the hierarchy walk.
                jsonData.UpdateBool("recursive", false);
                jsonData.UpdateBool("include_media_info", false);
                jsonData.UpdateBool("include_deleted", false);
                jsonData.UpdateBool("include_has_explicit_shared_members", false);
                jsonData.UpdateBool("include_mounted_folders", true);

                string strAccessToken = dropBoxConnection.GetAccessToken();
                // A null token fails this page. GetFilesAndFolders then retries with backoff.
                if (strAccessToken == null)
                {
                    strErrMsg = "Error while getting token to get files and folders of folder " + dropBoxObject.GetPath() + " Method name ChilkatApiCallForListing()And Method Name :ChilkatApiCallForListing()";
                    return null;
                }

                restCall.AddHeader("Authorization", "Bearer " + strAccessToken);

                restCall.AddHeader("Content-Type", "application/json");
                if (dropBoxObject.GetFolderType() == "TeamFolder")
                {
                    // An admin looked up here is used only for this request, because strAuthAdmin
                    // was received by value.
                    if (strAuthAdmin == "")
                    {
                        if (dropBoxConnection.GetAuthenticatedAdmin(ref strErrMsg, ref strAuthAdmin) == false)
                        {
                            strErrMsg = "Error while creating Authentication Admin for folder " + dropBoxObject.GetPath() + " to get their Files and Folders And  Error is " + strErrMsg + "And Method Name :ChilkatApiCallForListing()";
                            return null;
                        }
                    }
                    // Team folders are listed as the authenticated admin. Member folders are
                    // listed as the owning user through the select-user header.
                    restCall.AddHeader("Dropbox-Api-Select-Admin", strAuthAdmin);
                }
                else
                {
                    restCall.AddHeader("Dropbox-Api-Select-User", dropBoxObject.GetUserID());
                }

                StringBuilder reqBody = new StringBuilder();
                // The JSON body is written into a Chilkat StringBuilder, which FullRequestSb sends
                // as the POST body.
                jsonData.EmitSb(reqBody);
                StringBuilder resBody = new StringBuilder();
                success = restCall.FullRequestSb("POST", "https://api.dropboxapi.com/2/files/list_folder", reqBody, resBody);

                // Transport failures leave strStatusCode untouched. The caller sees whatever value
                // it held before this call.
                if (!success)
                {
                    strErrMsg = "Error while getting Files and Folder And Error is " + restCall.LastErrorText + " And Folder Path is " + dropBoxObject.GetPath() + "And Method Name :ChilkatApiCallForListing()";
                    return null;
                }

                int respStatusCode = restCall.ResponseStatusCode;
                // The status code is passed out only for HTTP errors, so the caller can tell a 429
                // throttle apart from other failures.
                if (respStatusCode >= 400)
                {
                    strStatusCode = respStatusCode.ToString();
                    strErrMsg = "" + "Response Status Code =\n" + Convert.ToString(respStatusCode) + "Response Header:\n" + restCall.ResponseHeader + "Response Body:\n" + resBody.GetAsString() + " And Folder Path is " + dropBoxObject.GetPath() + " And Method Name :ChilkatApiCallForListing()";
                    return null;
                }

                // On a thrown exception the empty JsonObject is still returned, not null. The
                // caller then queues it as a page with no entries and no cursor.
                jsonObj.LoadSb(resBody);
            }
            catch (Exception ex)
            {
                // The error text joins the messages of the whole inner-exception chain with
                // spaces, then adds the outer stack trace.
                Exception originalException = ex;
                strErrMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrMsg += " " + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMsg = strErrMsg + " " + originalException.StackTrace;
            }

            return jsonObj;
        }
        /// <summary>
        /// Fetches the next listing page for strCursor from files/list_folder/continue, with the
        /// same connection, token and header rules as ChilkatApiCallForListing. Only the cursor
        /// goes in the body. The folder object supplies the headers and the error text. Returns
        /// null on failure, with strResponseCode set only for HTTP errors of 400 or above.
        /// </summary>
        private JsonObject ChilkatApiCallForListingContinue(ref string strResponseCode, CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, string strAuthAdmin, string strCursor, ref string strErrMsg)
        {
            JsonObject jsonObj = new JsonObject();
            try
            {
                Rest restCall = new Rest();
                bool bAutoReconnect = true;
                int port = 443;
                bool bTls = true;
                // Each page opens a new connection, with no reuse from the previous request.
                bool success = restCall.Connect("api.dropboxapi.com/", port, bTls, bAutoReconnect);

                if (success != true)
                {
                    strErrMsg = "Error while Making Connection with Dropbox before Sending Request to Get Files And Folders of folder" + dropBoxObject.GetPath() + " Method name :ChilkatApiCallForListingContinue()";
                    return null;
                }
                JsonObject jsonData = new JsonObject();
                jsonData.UpdateString("cursor", strCursor);

                string strAccessToken = dropBoxConnection.GetAccessToken();
                if (strAccessToken == null)
                {
                    strErrMsg = "Error while getting token to get files and folders of folder " + dropBoxObject.GetPath() + " Method name : ChilkatApiCallForListingContinue()";
                    return null;
                }

                restCall.AddHeader("Authorization", "Bearer " + strAccessToken);
                restCall.AddHeader("Content-Type", "application/json");
                if (dropBoxObject.GetFolderType() == "TeamFolder")
                {
                    // Team folders need the admin header on continue calls too, matching the first
                    // page.
                    if (strAuthAdmin == "")
                    {
                        if (dropBoxConnection.GetAuthenticatedAdmin(ref strErrMsg, ref strAuthAdmin) == false)
                        {
                            strErrMsg = "Error while creating Authentication Admin for folder " + dropBoxObject.GetPath() + " to get their Files and Folders And  Error is " + strErrMsg + " And Method Name : ChilkatApiCallForListingContinue()";
                            return null;
                        }
                    }
                    restCall.AddHeader("Dropbox-Api-Select-Admin", strAuthAdmin);
                }
                else
                {
                    restCall.AddHeader("Dropbox-Api-Select-User", dropBoxObject.GetUserID());
                }
                StringBuilder reqBody = new StringBuilder();
                jsonData.EmitSb(reqBody);
                StringBuilder resBody = new StringBuilder();
                // The cursor alone identifies the listing, so path and recursion options are not
                // sent again.
                success = restCall.FullRequestSb("POST", "https://api.dropboxapi.com/2/files/list_folder/continue", reqBody, resBody);

                if (!success)
                {
                    strErrMsg = "Error while getting Files and Folder And Error is " + restCall.LastErrorText + " And Folder Path is " + dropBoxObject.GetPath() + "And Method Name : ChilkatApiCallForListingContinue()";

                    return null;
                }

                int respStatusCode = restCall.ResponseStatusCode;
                if (respStatusCode >= 400)
                {
                    strResponseCode = respStatusCode.ToString();
                    strErrMsg = "" + "Response Status Code =\n" + Convert.ToString(respStatusCode) + "Response Header:\n" + restCall.ResponseHeader + "Response Body:\n" + resBody.GetAsString() + " And Folder Path is " + dropBoxObject.GetPath() + " And Method Name :ChilkatApiCallForListingContinue()";
                    return null;
                }

                // A fresh object receives the response. On an exception before this point, the
                // empty object created at the start is returned.
                jsonObj = new JsonObject();
                jsonObj.LoadSb(resBody);
            }
            catch (Exception ex)
            {
                Exception originalException = ex;
                strErrMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrMsg += " " + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMsg = strErrMsg + " " + originalException.StackTrace;
            }

            return jsonObj;
        }
        /// <summary>
        /// Backs up only the files directly inside one folder. It follows the same steps as
        /// EnumurateFullHierarchy: path building, folder creation, progress and summary rows, a
        /// listing task feeding the queue, and per-page downloads. Folder entries in the listing
        /// are ignored, so no subfolder is created or visited. The folder status rules are the
        /// same.
        /// </summary>
        private bool EnumurateOnlyCurrentFolder(CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, IMigrationFilter migrationFilter, ICloudDestination cloudDestination, string strProjectGuid, string strJobGuid, int sessionId, string strAuthAdmin, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            try
            {
                // The same shared counters, queue, status and buffer are reset here, so this
                // method must not run alongside another folder's enumeration.
                lTotalBackupSize = 0;
                lSuccessFileCount = 0;
                lFailedFileCount = 0;
                lock (lockQueue)
                {
                    queueJsonObjects.Clear();
                }
                lock (lockTaskStatus)
                {
                    m_taskStatus = EnumTaskStatus.Complete;
                }
                m_FilesDetails.Clear();
                string destinationPath = cloudDestination.GetDestinationPath();
                // For destination "backup" and source "Team\Docs" this also gives
                // "backup/Team/Docs".
                string[] arrSplittedPaths = dropBoxObject.GetWindowPath().Split(Path.DirectorySeparatorChar);
                for (int l = 0; l < arrSplittedPaths.Length; l++)
                {
                    destinationPath += "/" + arrSplittedPaths[l];
                }

                ICloudDestination cloudDestinationTemp = new CCloudDestination();
                cloudDestinationTemp.SetCloudCredential(cloudDestination.GetCloudCredential());
                cloudDestinationTemp.SetCloudObject(cloudDestination.GetCloudObject());
                cloudDestinationTemp.SetDestinationPath(cloudDestination.GetDestinationPath());
                cloudDestinationTemp.SetDetinationType(cloudDestination.GetDestinationType());
                // On a failed folder creation a Failed row is written and true is returned, so
                // StartBackup moves on to the next selection.
                if (AddProgressStatusAndCreateFolder(dropBoxObject, cloudDestinationTemp.GetCloudObject(), strProjectGuid, strJobGuid, sessionId, cSessionInfo, ref destinationPath, (CMigrationFilter)migrationFilter) == null)
                {
                    CReadWriteBackupSummary readWriteBackupSummary = new CReadWriteBackupSummary();
                    CFolderDetail folderDetail = new CFolderDetail();
                    folderDetail.SourcePath = dropBoxObject.GetWindowPath();
                    folderDetail.DestinationPath = destinationPath;
                    folderDetail.SuccessFileCount = "0";
                    folderDetail.FailFileCount = "0";
                    folderDetail.Status = "Failed";
                    folderDetail.ErrorDetails = null;
                    folderDetail.FolderId = destinationPath;
                    folderDetail.FolderProcessedEndTime = DateTime.Now.ToString();
                    folderDetail.TotalSizeBackup = "0";
                    readWriteBackupSummary.WriteBackupSummary(folderDetail, strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }
                CReadWriteCurrentProcessingDetails detail = new CReadWriteCurrentProcessingDetails();
                CurrentProcessedFolderDetail cFolder = new CurrentProcessedFolderDetail();
                cFolder.FolderPath = destinationPath;
                int index = destinationPath.LastIndexOf('/');
                cFolder.FolderName = destinationPath.Substring(index + 1);
                cFolder.TotalFileCount = "0";
                cFolder.ProcessedFileCount = "0";
                detail.AddFolderDetail(cFolder, strProjectGuid, strJobGuid);
                CReadWriteBackupSummary readWriteSummaryObject = new CReadWriteBackupSummary();
                CFolderDetail cFolderDetail = new CFolderDetail();
                cFolderDetail.SourcePath = dropBoxObject.GetWindowPath();
                cFolderDetail.DestinationPath = destinationPath;
                cFolderDetail.SuccessFileCount = "0";
                cFolderDetail.FailFileCount = "0";
                cFolderDetail.Status = "Processing";
                cFolderDetail.ErrorDetails = null;
                cFolderDetail.FolderId = destinationPath;
                cFolderDetail.FolderProcessedEndTime = "";
                cFolderDetail.TotalSizeBackup = "0";
                readWriteSummaryObject.WriteBackupSummary(cFolderDetail, strProjectGuid, strJobGuid, sessionId.ToString());


                // The listing task fills the shared queue page by page while this thread waits for
                // and consumes the pages.
                Task listingTask = Task.Run(() =>
                {
                    GetFilesAndFolders(dropBoxConnection, dropBoxObject, strAuthAdmin, sessionId, strProjectGuid, strJobGuid, destinationPath);
                });
                int iCountQueueItems = 0;
                EnumTaskStatus status = EnumTaskStatus.Processing;
                lock (lockQueue)
                {
                    iCountQueueItems = queueJsonObjects.Count;
                }

                lock (lockTaskStatus)
                {
                    status = m_taskStatus;
                }
                // This loop polls once a second until a page arrives, the listing is marked
                // Failed, or the run is cancelled.
                while ((iCountQueueItems == 0) && (status != EnumTaskStatus.Failed))
                {
                    if (m_CancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }
                    Thread.Sleep(1000);
                    lock (lockQueue)
                    {
                        iCountQueueItems = queueJsonObjects.Count;
                    }
                    lock (lockTaskStatus)
                    {
                        status = m_taskStatus;
                    }

                }
                if (status == EnumTaskStatus.Failed)
                {
                    readWriteSummaryObject.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                    return true;
                }
                // The loop ends once the listing task has finished and no page is left.
                while (queueJsonObjects.Count() != 0 || listingTask.IsCompleted == false)
                {
                    if (bIsLicenseLimitExceed == true)
                    {
                        break;
                    }
                    JsonObject json = null;
                    lock (lockQueue)
                    {
                        if (queueJsonObjects.Count != 0)
                        {
                            json = queueJsonObjects.Dequeue();
                        }
                    }
                    if (json == null)
                    {
                        Thread.Sleep(1000);
                        continue;
                    }

                    int size = json.SizeOfArray("entries");
                    int i = 0;
                    List<Task> Tasks = new List<Task>();
                    while (i < size)
                    {
                        // Pause blocks inside this check, while cancellation or the licence flag
                        // ends the page.
                        if (bIsLicenseLimitExceed == true || CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                        {
                            break;
                        }
                        json.I = i;
                        string type = json.StringOf("entries[i].\".tag\"");
                        string strFileName = json.StringOf("entries[i].name");
                        string strLastModificationDate = json.StringOf("entries[i].client_modified");
                        string strRev = json.StringOf("entries[i].rev");
                        long fileSize = Convert.ToInt64(json.StringOf("entries[i].size"));
                        i++;
                        // Only entries tagged "file" are downloaded. Folder entries fall through
                        // and are skipped.
                        if (type == "file")
                        {
                            // The slot taken here is released in DownLoadVersion's finally block.
                            m_SemaphoreForThreadControl.WaitOne();
                            Tasks.Add(Task.Run(() =>
                            {
                                return DownLoadVersion(dropBoxConnection, dropBoxObject, cloudDestinationTemp, strFileName, fileSize, strLastModificationDate, strProjectGuid, strJobGuid, sessionId, strAuthAdmin, migrationFilter, strBackupLogWriteOrNot, licenseValidator, cSessionInfo, destinationPath);
                            }));
                        }
                    }
                    // Waiting for the page's downloads keeps the counters complete before the
                    // folder status is chosen.
                    Task.WhenAll(Tasks).Wait();
                }

                new CReadWriteCurrentProcessingDetails().RemoveFolderDetail(destinationPath, strProjectGuid, strJobGuid);


                string strHistoryLogTimeStamp = DateTime.Now.ToString();

                // Buffered log entries are flushed before the status row is written.
                if (strBackupLogWriteOrNot == "1")
                {
                    if (m_FilesDetails.Count != 0)
                    {
                        new CReadWriteBackupLog().WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionId.ToString());
                        m_FilesDetails.Clear();
                    }
                }

                if (bIsLicenseLimitExceed == false)
                {
                    if (m_CancellationTokenSource.IsCancellationRequested)
                    {
                        readWriteSummaryObject.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Aborted By User", strHistoryLogTimeStamp);
                    }
                    else
                    {
                        EnumTaskStatus taskStatus = EnumTaskStatus.Processing;
                        lock (lockTaskStatus)
                        {
                            taskStatus = m_taskStatus;
                        }

                        // Same rules as the full hierarchy: no failures and a Complete listing
                        // give Completed, and anything else outside a cancel gives Failed.
                        if (lSuccessFileCount == 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.Complete)
                        {
                            readWriteSummaryObject.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Completed", strHistoryLogTimeStamp);
                            ++cSessionInfo.lTotalSuccessFolderCount;
                        }
                        else if (lSuccessFileCount != 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.Complete)
                        {
                            readWriteSummaryObject.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Completed", strHistoryLogTimeStamp);
                            ++cSessionInfo.lTotalSuccessFolderCount;

                        }
                        else if ((lSuccessFileCount != 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.PartiallyComplete) || (lSuccessFileCount == 0 && lFailedFileCount == 0 && taskStatus == EnumTaskStatus.PartiallyComplete) || lFailedFileCount != 0)
                        {
                            readWriteSummaryObject.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", strHistoryLogTimeStamp);
                            ++cSessionInfo.lTotalailFolderCount;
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
        /// Entry point of each download task. It makes a destination copy whose path is
        /// destinationPath. With version backup it downloads all revisions or the most recent N, as
        /// the filter says. Without it, it cleans the name, applies the date and type filters, and
        /// downloads the current file to destinationPath plus the cleaned name. A false return
        /// comes from a licence stop or a failed revision lookup, and the enumerators do not read
        /// it.
        /// </summary>
        private bool DownLoadVersion(CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, ICloudDestination cloudDestination, string name, long fileSize, string strLastModificationDate, string strProjecGuid, string strJobGuid, int sessionId, string strAuthAdmin, IMigrationFilter migrationFilter, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo, string destinationPath)
        {
            try
            {
                ICloudDestination cloudDestinationTemp = new CCloudDestination();
                cloudDestinationTemp.SetCloudCredential(cloudDestination.GetCloudCredential());
                cloudDestinationTemp.SetCloudObject(cloudDestination.GetCloudObject());
                cloudDestinationTemp.SetDestinationPath(destinationPath);
                cloudDestinationTemp.SetDetinationType(cloudDestination.GetDestinationType());
                // Version backup is driven only by the migration filter. When it is off, the
                // current version is fetched with an empty revision id.
                if (migrationFilter.GetIncludeVersionCheck())
                {
                    if (migrationFilter.GetAllVersionsCheck())
                    {
                        if (DownloadAllVersion(dropBoxConnection, dropBoxObject, cloudDestinationTemp, name, strProjecGuid, strJobGuid, sessionId, strAuthAdmin, migrationFilter, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // A value that does not convert to an integer throws. The catch logs it
                        // and the file is skipped.
                        int iNumberOfRevession = Convert.ToInt32(migrationFilter.GetNumberOfRecentVersions());
                        if (DownLoadMostRecentVersions(dropBoxConnection, dropBoxObject, cloudDestinationTemp, name, strProjecGuid, strJobGuid, sessionId, strAuthAdmin, migrationFilter, iNumberOfRevession, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // The extension is split off before invalid characters are replaced, so the
                    // dot and extension survive, and the filter compares against the real
                    // extension.
                    string strFormatedFileName = name;
                    string strExtension = Path.GetExtension(strFormatedFileName);
                    // For "a:b.txt", ".txt" is cut off, the invalid ':' in "a:b" is replaced, and
                    // ".txt" is appended again. A name without an extension is kept whole, because
                    // GetExtension returns an empty string.
                    strFormatedFileName = strFormatedFileName.Substring(0, strFormatedFileName.Length - strExtension.Length);
                    Validator validator = new Validator();
                    //Updation of File Name if contains any invalid char
                    validator.ReplaceInvalidChar(ref strFormatedFileName, "*:?<>|\\/\"");
                    strFormatedFileName = strFormatedFileName + strExtension;
                    // The modified date must parse. A value that DateTime.Parse rejects throws
                    // here, and the catch below logs it and skips the file.
                    if (CheckFilters(migrationFilter, DateTime.Parse(strLastModificationDate), Path.GetExtension(strFormatedFileName), strProjecGuid, strJobGuid, sessionId))
                    {
                        // The cleaned name is appended to the folder path to give this file's
                        // destination and progress key.
                        cloudDestinationTemp.SetDestinationPath(cloudDestinationTemp.GetDestinationPath() + "/" + strFormatedFileName);
                        // The raw name goes into the Dropbox request path, while the cleaned name
                        // names the temp file and the destination file.
                        if (DownLoadFile(name, dropBoxConnection, dropBoxObject, cloudDestinationTemp, strFormatedFileName, fileSize, strProjecGuid, strJobGuid, sessionId, strAuthAdmin, "", strBackupLogWriteOrNot, licenseValidator, cSessionInfo, (CMigrationFilter)migrationFilter) == false)
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed date parse or filter read is logged, and true is returned.
                WriteErrorLog(ex, strProjecGuid, strJobGuid, sessionId.ToString());
            }
            finally
            {
                // This releases the slot taken by the caller before Task.Run. It runs on every
                // exit path, including early returns and exceptions, so the enumeration loop never
                // blocks forever.
                m_SemaphoreForThreadControl.Release();
            }

            return true;
        }
        /// <summary>
        /// Lists one file's revisions through GetFileVersion, trying up to three times, then
        /// downloads each revision that passes the filters, from the last entry of the list to the
        /// first. Each revision goes through DownLoadFile with its revision id and its own size.
        /// Returns false when the revision list could not be fetched, including after a cancel, or
        /// when DownLoadFile reports the licence limit.
        /// </summary>
        private bool DownloadAllVersion(CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, ICloudDestination cloudDestination, string name, string strProjectGuid, string strJobGuid, int sessionId, string strAuthAdmin, IMigrationFilter migrationFilter, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            try
            {
                JsonObject resJson = null;
                int iRetryCount = 1;
                bool bRetry = false;
                int iTimeInterval = 5000;
                do
                {
                    // On a cancel or licence stop before the first try, resJson stays null, and
                    // the method logs and returns false below.
                    if (bIsLicenseLimitExceed == true || CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId) == false)
                    {
                        break;
                    }
                    // GetFileVersion returns null on connect, token, admin or transport failure,
                    // and it logs token and admin problems itself.
                    resJson = GetFileVersion(dropBoxObject, dropBoxConnection, strAuthAdmin, name, strProjectGuid, strJobGuid, sessionId.ToString());
                    if (resJson == null)
                    {
                        // A lost network is waited out without limit, checking every second,
                        // unless the run is cancelled. The job state is switched to suspended and
                        // back so the UI shows the wait.
                        if (NetworkInterface.GetIsNetworkAvailable() == false)
                        {
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                            CReadWriteJobStatus cReadWriteJobStatus = new CReadWriteJobStatus();
                            cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (NetworkInterface.GetIsNetworkAvailable() == false && m_CancellationTokenSource.IsCancellationRequested == false)
                            {
                                Thread.Sleep(1000);
                            }
                            WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                            cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                        }
                        // The version lookup is tried at most three times: the count starts at 1
                        // and the loop stops once it passes 3. The waits between tries are 5, 10
                        // and 20 seconds, because the interval doubles after each sleep.
                        ++iRetryCount;
                        bRetry = true;
                        Thread.Sleep(iTimeInterval);
                        iTimeInterval *= 2;
                        string strError = string.Format("Error while getting Version of file {0}/{1} retry count {2}", cloudDestination.GetDestinationPath(), name, iRetryCount);
                        WriteErrorLog(new Exception(strError), strProjectGuid, strJobGuid, sessionId.ToString());
                    }
                    else
                    {
                        bRetry = false;
                    }
                } while (iRetryCount <= 3 && bRetry != false);
                if (resJson == null)
                {
                    WriteErrorLog(new Exception("Error OR Aborted by User  while getting Versions of file " + cloudDestination.GetDestinationPath() + "/" + name), strProjectGuid, strJobGuid, sessionId.ToString());
                    return false;
                }
                // All revisions are walked from the last entry to the first, so each entry index
                // is used exactly once.
                int arrSize = resJson.SizeOfArray("entries");
                // The walk starts at the last index of the list. iFolCounter starts at the entry
                // count and falls in step with the index.
                int iTempArrSize = arrSize - 1;
                int iFolCounter = arrSize;

                while (iTempArrSize >= 0)
                {
                    if (bIsLicenseLimitExceed == true || CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId) == false)
                    {
                        break;
                    }
                    string strName = resJson.StringOf("entries[" + iTempArrSize + "].name");
                    // Revisions are filtered by server_modified. The no-version path in
                    // DownLoadVersion filters by the listing's client_modified.
                    string strLastModificationDate = resJson.StringOf("entries[" + iTempArrSize + "].server_modified");
                    string strRev = resJson.StringOf("entries[" + iTempArrSize + "].rev");
                    // Each revision carries its own size, so the licence check and the chunking
                    // use that revision's length.
                    long fileSize = Convert.ToInt64(resJson.StringOf("entries[" + iTempArrSize + "].size"));
                    ICloudDestination cloudDestinationTemp = new CCloudDestination();
                    cloudDestinationTemp.SetCloudCredential(cloudDestination.GetCloudCredential());
                    cloudDestinationTemp.SetCloudObject(cloudDestination.GetCloudObject());
                    cloudDestinationTemp.SetDetinationType(cloudDestination.GetDestinationType());
                    // Here the whole name, extension included, goes through character replacement.
                    string strFormatedFileName = name;

                    Validator validator = new Validator();
                    //Updation of File Name if contains any invalid char
                    validator.ReplaceInvalidChar(ref strFormatedFileName, "*:?<>|\\/\"");
                    // The index falls before the filter check, so a revision the filters reject
                    // still advances the walk.
                    iTempArrSize--;
                    iFolCounter--;
                    if (CheckFilters(migrationFilter, DateTime.Parse(strLastModificationDate), Path.GetExtension(strFormatedFileName), strProjectGuid, strJobGuid, sessionId))
                    {
                        // Every version is uploaded to the same destination path. The revision id
                        // passed to DownLoadFile is what picks the content.
                        cloudDestinationTemp.SetDestinationPath(cloudDestination.GetDestinationPath() + "/" + name);
                        // A false result here comes only from the licence limit, and it ends the
                        // revision walk at once.
                        if (DownLoadFile(name, dropBoxConnection, dropBoxObject, cloudDestinationTemp, strFormatedFileName, fileSize, strProjectGuid, strJobGuid, sessionId, strAuthAdmin, strRev, strBackupLogWriteOrNot, licenseValidator, cSessionInfo, (CMigrationFilter)migrationFilter) == false)
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception part way through the revisions is logged, and true is returned with
                // the remaining revisions skipped.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }


            return true;
        }
        /// <summary>
        /// Decides whether a file is backed up from its modified time and extension. The date range
        /// is checked first, then the type lists. True is returned unless one of the enabled checks
        /// rejects the file. Filter read errors are logged and count as no rejection.
        /// </summary>
        private bool CheckFilters(IMigrationFilter filter, DateTime FileDateTime, string strFileExtension, string strProjecGuid, string strJobGuid, int sessionId)
        {
            try
            {
                // Both lists are read even when the file type check is off.
                string strIncludeFileTypes = filter.GetIncludeFileType();
                string strExcludeFileTypes = filter.GetExcludeFileType();
                if (filter.GetDateModificationCheck())
                {
                    // The start and end dates come straight from the filter. The file time is
                    // compared without any time zone conversion.
                    DateTime StartDatetimePicker = filter.GetStartDate();
                    DateTime EndDatetimePicker = filter.GetEndDate();
                    // The date range is inclusive at both ends. Files outside it are skipped
                    // without being counted as failed.
                    if (FileDateTime < StartDatetimePicker || FileDateTime > EndDatetimePicker)
                    {
                        return false;
                    }
                }
                if (filter.GetFileTypeCheck())
                {

                    // An include list takes priority: when it is not empty, the exclude list is
                    // ignored. Entries are compared through Path.GetExtension, so they need a dot,
                    // as in ".pdf,.docx". Matching ignores case.
                    if (strIncludeFileTypes != "")
                    {
                        // With the include list ".pdf,.docx" and extension ".PDF", the first entry
                        // gives ".pdf", which equals the lowered extension, so true is returned.
                        // ".txt" matches neither entry and gives false. An entry written without a
                        // dot, such as "pdf", yields an empty string and so matches only files
                        // without an extension.
                        foreach (var strType in strIncludeFileTypes.Split(','))
                        {
                            if (Path.GetExtension(strType).ToLower() == strFileExtension.ToLower())
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                    else
                    {
                        // With an exclude list ".tmp,.bak", a ".BAK" file matches the second entry
                        // and is rejected, while a ".txt" file passes.
                        foreach (var strType in strExcludeFileTypes.Split(','))
                        {
                            if (Path.GetExtension(strType).ToLower() == strFileExtension.ToLower())
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjecGuid, strJobGuid, sessionId.ToString());
            }

            // With no filter enabled, or if reading the filter throws, the file is included.
            return true;
        }
        /// <summary>
        /// Works like DownloadAllVersion, but downloads only the first numberOfRecentVersions
        /// entries of the revision list. The count is capped at the number of revisions, and the
        /// entries are walked from the highest chosen index down to 0. The same three-try lookup,
        /// network wait and false returns apply.
        /// </summary>
        private bool DownLoadMostRecentVersions(CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, ICloudDestination cloudDestination, string name, string strProjectGuid, string strJobGuid, int sessionId, string strAuthAdmin, IMigrationFilter migrationFilter, int numberOfRecentVersions, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            try
            {
                JsonObject resJson = null;
                int iRetryCount = 1;
                bool bRetry = false;
                int iTimeInterval = 5000;
                do
                {
                    if (bIsLicenseLimitExceed == true || CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId) == false)
                    {
                        break;
                    }

                    // A lookup failure waits 5 seconds, then 10, and the loop stops once the count
                    // passes 3.
                    resJson = GetFileVersion(dropBoxObject, dropBoxConnection, strAuthAdmin, name, strProjectGuid, strJobGuid, sessionId.ToString());
                    if (resJson == null)
                    {
                        if (NetworkInterface.GetIsNetworkAvailable() == false)
                        {
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                            CReadWriteJobStatus cReadWriteJobStatus = new CReadWriteJobStatus();
                            cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (NetworkInterface.GetIsNetworkAvailable() == false && m_CancellationTokenSource.IsCancellationRequested == false)
                            {
                                Thread.Sleep(1000);
                            }
                            WriteErrorLog(new Exception("Internet Avialble"), strProjectGuid, strJobGuid, sessionId.ToString());
                            cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                        }
                        ++iRetryCount;
                        bRetry = true;
                        Thread.Sleep(iTimeInterval);
                        iTimeInterval *= 2;
                        string strError = string.Format("Error while getting Version of file {0}/{1} retry count {2}", cloudDestination.GetDestinationPath(), name, iRetryCount);
                        WriteErrorLog(new Exception(strError), strProjectGuid, strJobGuid, sessionId.ToString());
                    }
                    else
                    {
                        bRetry = false;
                    }
                } while (iRetryCount <= 3 && bRetry != false);
                if (resJson == null)
                {
                    WriteErrorLog(new Exception("Error OR Aborted by User  while getting Versions of file " + cloudDestination.GetDestinationPath() + "/" + name), strProjectGuid, strJobGuid, sessionId.ToString());
                    return false;
                }
                // The chosen versions are the first numberOfRecentVersions entries of the revision
                // list, walked from the highest index down to 0. With 7 revisions and a limit of
                // 3, entries 2, 1 and 0 are downloaded in that order.
                int arrSize = resJson.SizeOfArray("entries");
                int iTempArrSize = 0;
                if (arrSize < numberOfRecentVersions)
                {
                    // With fewer revisions than requested, all are taken. For 2 revisions and a
                    // limit of 3, indexes 1 and 0 are used.
                    iTempArrSize = arrSize - 1;
                }
                else
                {
                    iTempArrSize = numberOfRecentVersions - 1;
                }
                // iFolCounter starts at the revision count, so a list with no entries stops at the
                // check below.
                int iFolCounter = arrSize;
                while (iTempArrSize >= 0)
                {
                    if (bIsLicenseLimitExceed == true || CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId) == false)
                    {
                        break;
                    }

                    string strName = resJson.StringOf("entries[" + iTempArrSize + "].name");
                    string strLastModificationDate = resJson.StringOf("entries[" + iTempArrSize + "].server_modified");
                    string strRev = resJson.StringOf("entries[" + iTempArrSize + "].rev");
                    long fileSize = Convert.ToInt64(resJson.StringOf("entries[" + iTempArrSize + "].size"));
                    ICloudDestination cloudDestinationTemp = new CCloudDestination();
                    cloudDestinationTemp.SetCloudCredential(cloudDestination.GetCloudCredential());
                    cloudDestinationTemp.SetCloudObject(cloudDestination.GetCloudObject());
                    cloudDestinationTemp.SetDetinationType(cloudDestination.GetDestinationType());
                    string strFormatedFileName = name;

                    Validator validator = new Validator();
                    //Updation of File Name if contains any invalid char
                    validator.ReplaceInvalidChar(ref strFormatedFileName, "*:?<>|\\/\"");
                    // A limit of 0 downloads no versions at all for this file.
                    if (numberOfRecentVersions == 0 || iFolCounter == 0)
                    {
                        break;
                    }
                    // The filters see each revision's server_modified time and the extension of
                    // the cleaned name.
                    if (CheckFilters(migrationFilter, DateTime.Parse(strLastModificationDate), Path.GetExtension(strFormatedFileName), strProjectGuid, strJobGuid, sessionId))
                    {
                        cloudDestinationTemp.SetDestinationPath(cloudDestination.GetDestinationPath() + "/" + name);
                        if (DownLoadFile(name, dropBoxConnection, dropBoxObject, cloudDestinationTemp, strFormatedFileName, fileSize, strProjectGuid, strJobGuid, sessionId, strAuthAdmin, strRev, strBackupLogWriteOrNot, licenseValidator, cSessionInfo, (CMigrationFilter)migrationFilter) == false)
                        {
                            return false;
                        }
                    }

                    // The counters fall after the filter check, so a revision rejected by the
                    // filters still uses up one of the N places. The index reaching -1 is what
                    // normally ends the loop.
                    iTempArrSize--;
                    iFolCounter--;
                    numberOfRecentVersions--;
                }
            }
            catch (Exception ex)
            {
                // An exception is logged, true is returned, and the remaining revisions are
                // skipped.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }


            return true;
        }
        /// <summary>
        /// Downloads one file or revision to the job temp folder and uploads it. It checks the
        /// licence first, then writes the progress and backup-log entries. It tries the download in
        /// up to ten rounds of FinalFileDownload and the upload up to four times through a new
        /// destination implementation. It then updates counters, summary and log for the result,
        /// deleting the temp file in each outcome. It returns false only when the licence limit is
        /// hit. Download and upload failures are recorded and return true.
        /// </summary>
        private bool DownLoadFile(string actualFileName, CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, ICloudDestination cloudDestination, string fileName, long fileSize, string strProjecGuid, string strJobGuid, int sessionId, string strAuthAdmin, string rev, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo, CMigrationFilter cMigrationFilter)
        {
            try
            {
                // The temp file is named after the cleaned file name inside the job's temp folder.
                string strPath = Path.Combine(m_strTempDirectoryPath, fileName);
                // The licence check happens before any download. When storage would be exceeded,
                // the whole run stops through bIsLicenseLimitExceed rather than skipping just this
                // file.
                if (licenseValidator.CheckStorageLeft(fileSize))
                {


                    // The progress line shows the Windows source path and the destination path.
                    CReadWriteProgressStatus readWriteProcessStatusObjecte = new CReadWriteProgressStatus();
                    readWriteProcessStatusObjecte.WriteOrUpdateJobStatus("Processing File from " + dropBoxObject.GetWindowPath() + "\\" + fileName + " to " + cloudDestination.GetDestinationPath(), strProjecGuid, strJobGuid);


                    CReadWriteCurrentProcessingDetails detailss = new CReadWriteCurrentProcessingDetails();
                    CurrentProcessedFileDetail cFilee = new CurrentProcessedFileDetail();
                    cFilee.FilePath = cloudDestination.GetDestinationPath();

                    // The file name shown in progress is the destination path after its last '/'.
                    // For "backup/Docs/a.txt" it is "a.txt".
                    int index = cloudDestination.GetDestinationPath().LastIndexOf('/');
                    cFilee.FileName = cloudDestination.GetDestinationPath().Substring(index + 1);
                    cFilee.FileSize = fileSize.ToString();
                    cFilee.ProcessedSizeRead = "0";
                    cFilee.ProcessedSizeWrite = "0";
                    detailss.AddFileDetail(cFilee, strProjecGuid, strJobGuid);

                    CFileDetail fileDetail = new CFileDetail();
                    fileDetail.SourceFileName = dropBoxObject.GetWindowPath() + "\\" + fileName;
                    fileDetail.DestinationFileName = cloudDestination.GetDestinationPath();
                    fileDetail.Status = "Processing";
                    fileDetail.ErrorDetail = "";
                    fileDetail.FileId = cloudDestination.GetDestinationPath();

                    new CReadWriteBackupLog();
                    // Only the first entry for a destination path is buffered, so later revisions
                    // of the same file do not add a Processing entry.
                    if (strBackupLogWriteOrNot == "1" && !m_FilesDetails.ContainsKey(cloudDestination.GetDestinationPath()))
                    {
                        m_FilesDetails.Add(cloudDestination.GetDestinationPath(), fileDetail);
                    }

                    // Windows paths of 260 characters or more need the extended-length prefix, or
                    // FileStream cannot open them. The prefix is added once only, hence the
                    // Contains check.
                    if (strPath.Length >= 260 && !strPath.Contains(@"\\?\"))
                    {
                        strPath = @"\\?\" + strPath;
                    }

                    string strResponseStatusCode = string.Empty;
                    bool bIsSuccess = false;
                    bool bIsFinalSucess = false;
                    bool bIsFile = false;
                    // This counts failed download rounds. It is reused as the upload try counter
                    // further down.
                    int iRetryCount = 0;
                    string strErrMsg = "";

                    // The outer loop allows up to ten full download attempts. Each call to
                    // FinalFileDownload has its own inner retries on top of these.
                    for (int i = 0; i < 10; ++i)
                    {
                        // Progress is reset to zero read and written before each download round.
                        new CReadWriteCurrentProcessingDetails().UpdateFileDetail(cloudDestination.GetDestinationPath(), "0", "0", strProjecGuid, strJobGuid, true);
                        // The folder path for the pause status is the destination path up to its
                        // last '/'.
                        if (CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath().Substring(0, cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjecGuid, strJobGuid, sessionId) == false)
                        {
                            break;
                        }
                        else
                        {
                            // strResponseStatusCode and strErrMsg are shared across rounds, so the
                            // last round's values are what the checks below and the failure record
                            // see.
                            bIsFinalSucess = FinalFileDownload(fileSize, actualFileName, dropBoxConnection, dropBoxObject, strAuthAdmin, fileName, rev, strPath, ref strResponseStatusCode, ref strErrMsg, strProjecGuid, strJobGuid, sessionId, cloudDestination);
                            if (bIsFinalSucess)
                            {
                                bIsFile = true;
                                break;
                            }
                            // A 409 from the download means that revision can no longer be
                            // fetched. Retrying cannot help, so the outer ten-try loop stops at
                            // once.
                            if (strResponseStatusCode == "409")
                            {
                                break;
                            }
                            else
                            {
                                if (bIsFinalSucess == false)
                                {
                                    // The round number in the log is one-based, so the tenth
                                    // failed round logs 10.
                                    WriteErrorLog(new Exception("Failed to Download file " + cloudDestination.GetDestinationPath() + string.Format(" in FinalFileDownload() with retry Count {0}", i + 1)), strProjecGuid, strJobGuid, sessionId.ToString());
                                    ++iRetryCount;
                                }
                            }
                        }
                    }
                    // bIsFile is true only when a FinalFileDownload round returned true.
                    if (bIsFile)
                    {
                        iRetryCount = 1;
                        bool bIsUploadSuccess = false;
                        // One destination instance is made per file, and every upload try for that
                        // file reuses it.
                        ICloudDestinationImplementation CDistinationImpl = GetDestinationImplementationClass(strProjecGuid, strJobGuid, sessionId.ToString(), cloudDestination);
                        // Upload is tried up to four times (the count runs 1 to 4). The flag is
                        // true when the upload failed and another try is wanted, despite its name.
                        do
                        {
                            // Before each upload try, progress shows the full size as read and
                            // nothing as written.
                            new CReadWriteCurrentProcessingDetails().UpdateFileDetail(cloudDestination.GetDestinationPath(), fileSize.ToString(), "0", strProjecGuid, strJobGuid, true);
                            if (CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath().Substring(cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjecGuid, strJobGuid, sessionId) == false)
                            {
                                break;
                            }
                            else
                            {
                                strErrMsg = "";

                                // The pause flag is passed by reference so the destination can see
                                // pause changes made by the tracker timer while an upload is in
                                // progress.
                                if (CDistinationImpl.CreateFile(cloudDestination.GetDestinationPath(), cloudDestination.GetCloudObject(), strPath, cMigrationFilter, ref strErrMsg, strProjecGuid, strJobGuid, sessionId.ToString(), ref bIsPausedNotVolatile, m_CancellationTokenSource) != null)
                                {
                                    // The temp copy is deleted as soon as the upload succeeds.
                                    if (File.Exists(strPath))
                                    {
                                        File.Delete(strPath);
                                    }
                                    bIsSuccess = true;
                                    // Clearing the flag ends the retry loop after a successful
                                    // upload.
                                    bIsUploadSuccess = false;
                                }
                                else
                                {
                                    WriteErrorLog(new Exception("Failed to Upload file " + cloudDestination.GetDestinationPath() + string.Format(" in CreateFile() with retry Count {0}", iRetryCount)), strProjecGuid, strJobGuid, sessionId.ToString());
                                    bIsUploadSuccess = true;
                                    ++iRetryCount;
                                }
                            }
                        } while (bIsUploadSuccess && iRetryCount < 5);
                        // After the last failed upload the temp copy is removed, so the job folder
                        // does not keep files that never reached the destination.
                        if (iRetryCount >= 5 && File.Exists(strPath))
                        {
                            File.Delete(strPath);
                        }
                    }
                    // A failed download, a failed upload, or a cancel during either ends up here.
                    if (!bIsSuccess || !bIsFile)
                    {
                        // The folder progress entry is updated for this file, keyed by the
                        // destination path up to its last '/'.
                        new CReadWriteCurrentProcessingDetails().UpdateFolderDetail(new CurrentProcessedFolderDetail() { FolderPath = cloudDestination.GetDestinationPath().Substring(0, cloudDestination.GetDestinationPath().LastIndexOf('/')), TotalFileCount = "1", ProcessedFileCount = "1" }, strProjecGuid, strJobGuid);

                        if (m_CancellationTokenSource.IsCancellationRequested == false)
                        {
                            // Session totals are updated by parallel download tasks, so they are
                            // changed only under lockSessionInfo.
                            lock (lockSessionInfo)
                            {
                                ++cSessionInfo.lTotalFileCount;
                            }
                            // Failed files are counted only when the run was not cancelled. A user
                            // abort therefore does not turn a folder's status into Failed.
                            ++lFailedFileCount;//comman thing for folder
                            // For destination "backup/Docs/a.txt", the summary row updated is
                            // "backup/Docs", with 0 successes, 1 failure and the last error text.
                            UpdateFileDetailAndFolderDetail(dropBoxObject, fileName, cloudDestination.GetDestinationPath(), "Failed", "0", "1", strProjecGuid, strJobGuid, sessionId, strErrMsg, strBackupLogWriteOrNot);
                            if (File.Exists(strPath))
                            {
                                File.Delete(strPath);
                            }
                            new CReadWriteCurrentProcessingDetails().RemoveFileDetail(cloudDestination.GetDestinationPath(), strProjecGuid, strJobGuid);
                        }
                        else
                        {
                            // An aborted file adds no counts. Its null error means no error entry
                            // is added to the folder row.
                            UpdateFileDetailAndFolderDetail(dropBoxObject, fileName, cloudDestination.GetDestinationPath(), "Aborted by User", "0", "0", strProjecGuid, strJobGuid, sessionId, null, strBackupLogWriteOrNot);
                            if (File.Exists(strPath))
                            {
                                File.Delete(strPath);
                            }
                            new CReadWriteCurrentProcessingDetails().RemoveFileDetail(cloudDestination.GetDestinationPath(), strProjecGuid, strJobGuid);
                        }
                    }
                    else
                    {
                        // The success path updates the same folder progress entry as the failure
                        // path.
                        new CReadWriteCurrentProcessingDetails().UpdateFolderDetail(new CurrentProcessedFolderDetail() { FolderPath = cloudDestination.GetDestinationPath().Substring(0, cloudDestination.GetDestinationPath().LastIndexOf('/')), TotalFileCount = "1", ProcessedFileCount = "1" }, strProjecGuid, strJobGuid);
                        lock (lockTotalbackupInFOlder)
                        {
                            // The folder size total is read under this lock in
                            // UpdateFileDetailAndFolderDetail, so the written total matches the
                            // completed uploads.
                            lTotalBackupSize = lTotalBackupSize + fileSize;
                        }
                        lock (lockSessionInfo)
                        {
                            cSessionInfo.lTotalBackupSize = cSessionInfo.lTotalBackupSize + fileSize;
                            // The session size and success count change together under one lock.
                            ++cSessionInfo.lTotalSuccessFileCount;
                        }
                        ++lSuccessFileCount;//comman thing for folder
                        // The summary gets one success and the folder's running size, read under
                        // lockTotalbackupInFOlder.
                        UpdateFileDetailAndFolderDetail(dropBoxObject, fileName, cloudDestination.GetDestinationPath(), "Success", "1", "0", strProjecGuid, strJobGuid, sessionId, null, strBackupLogWriteOrNot);

                        // Used storage is counted only after a confirmed upload, so failed or
                        // aborted files do not use up the licence.
                        licenseValidator.AddStorage(fileSize);
                        if (File.Exists(strPath))
                        {
                            File.Delete(strPath);
                        }

                        new CReadWriteCurrentProcessingDetails().RemoveFileDetail(cloudDestination.GetDestinationPath(), strProjecGuid, strJobGuid);

                    }
                }
                else
                {
                    // The error message is passed back to StartBackup's caller through
                    // m_strErrMsg.
                    m_strErrMsg = "License Limit Exceeded";
                    // Setting this flag stops every loop that checks it: page loops, entry loops,
                    // version loops and the folder loop in StartBackup. It stops them after the
                    // current file finishes.
                    bIsLicenseLimitExceed = true;
                    CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();
                    // The status is written to the row of the folder that holds the file that was
                    // refused.
                    cReadWriteBackupSummary.UpdateFolderStatus(cloudDestination.GetDestinationPath().Substring(0, cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjecGuid, strJobGuid, sessionId.ToString(), "License Limit Exceeded", DateTime.Now.ToString());
                    WriteErrorLog(new Exception("License Limit Exceeded"), strProjecGuid, strJobGuid, sessionId.ToString());
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and true is returned, so the licence flag is untouched.
                WriteErrorLog(ex, strProjecGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }

        /// <summary>
        /// Fetches a file's content into destinationPath, which is the temp path. Files under 50MB
        /// come in one range request, and larger files come in consecutive 50MB ranges appended in
        /// order. Returns false on a 409 answer, after four failed tries, or on a cancel before the
        /// last range is written. The last two cases also delete the partial file.
        /// strResponseStatusCode and strErrMsg carry the last failure back to DownLoadFile.
        /// </summary>
        private bool FinalFileDownload(long fileSize, string actualFileName, CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, string strAuthAdmin, string fileName, string rev, string destinationPath, ref string strResponseStatusCode, ref string strErrMsg, string strProjectGuid, string strJobGuid, int sessionId, CloudInterfaces.ICloudDestination cloudDestination)
        {
            // A file smaller than this is fetched in one request. Larger files are fetched in
            // ranges of this size: 1024*1024*50 = 52428800 bytes.
            long chunkSize = 1024 * 1024 * 50; // 50MB
            // Offsets are byte positions with an exclusive end. The first range is 0 up to
            // 52428800.
            long startOffset = 0;
            long endOffset = chunkSize;
            int iRetryCount = 0;
            bool bRetry = false;
            // The wait doubles after each failed try, and it is shared with the chunked path
            // below.
            int iTimeInterval = 5000;
            try
            {
                if (fileSize < chunkSize)
                {
                    // FileMode.Append creates the file if it is missing and starts writing at its
                    // current end.
                    using (FileStream file = new FileStream(destinationPath, FileMode.Append))
                    {
                        long fileOldPosition = file.Position;
                        do
                        {
                            if (CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath().Substring(0, cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjectGuid, strJobGuid, sessionId) == false)
                            {
                                break;
                            }
                            // The stream is rewound to where this try began, so bytes from a
                            // partly failed try are overwritten rather than appended twice.
                            file.Position = fileOldPosition;

                            // The writer is created with leaveOpen true, so disposing it after
                            // each try does not close the shared file stream.
                            using (System.IO.BinaryWriter writes = new System.IO.BinaryWriter(file, System.Text.Encoding.UTF8, true))
                            {
                                // The whole file is asked for as the single range 0 to fileSize.
                                byte[] responeBinaryData = DownloadFileInChunks(actualFileName, dropBoxConnection, dropBoxObject, strAuthAdmin, fileName, rev, destinationPath, ref strResponseStatusCode, ref strErrMsg, strProjectGuid, strJobGuid, sessionId, 0, fileSize);

                                // A 409 returns at once, with no retry and no wait.
                                if (strResponseStatusCode == "409")
                                {
                                    WriteErrorLog(new Exception("Because of your DropBox Account Retention Policy your file " + destinationPath + " version is no longer AvilableAnd Error is " + strErrMsg), strProjectGuid, strJobGuid, sessionId.ToString());
                                    return false;
                                }
                                if (strResponseStatusCode == "429" && responeBinaryData == null)
                                {
                                    WriteErrorLog(new Exception("Error While Getting bytes of File " + destinationPath + "  by \" To Many Requests\" " + "And Status Code " + strResponseStatusCode + string.Format(" And Error is {0} And Retry Count {1}", strErrMsg, iRetryCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                                    Thread.Sleep(15 * 1000);
                                }
                                else if (responeBinaryData == null)
                                {
                                    WriteErrorLog(new Exception("Error While Downloading file " + destinationPath + " And Error is " + strErrMsg + " Retry Count " + iRetryCount), strProjectGuid, strJobGuid, sessionId.ToString());
                                    // The network wait has no time limit. It ends only when a
                                    // network is seen again or the run is cancelled.
                                    if (NetworkInterface.GetIsNetworkAvailable() == false)
                                    {
                                        WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                                        CReadWriteJobStatus cReadWriteJobStatus = new CReadWriteJobStatus();
                                        cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                                        while (NetworkInterface.GetIsNetworkAvailable() == false && m_CancellationTokenSource.IsCancellationRequested == false)
                                        {
                                            Thread.Sleep(1000);
                                        }
                                        WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                                        cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                                    }
                                }
                                else
                                {
                                    // The bytes are written at the rewound position and flushed.
                                    // The break then leaves the retry loop.
                                    writes.Write(responeBinaryData);
                                    writes.Flush();
                                    break;
                                }
                                // Each failed or throttled try raises the shared count. The loop
                                // allows counts 0 to 3, so there are at most four tries, with
                                // waits of 5, 10, 20 and 40 seconds. A 429 answer also waits an
                                // extra 15 seconds first.
                                ++iRetryCount;
                                bRetry = true;
                                Thread.Sleep(iTimeInterval);
                                iTimeInterval *= 2;
                            }
                        } while (iRetryCount <= 3 && bRetry != false);
                    }
                    // After four failed tries the count is 4, which this test catches. A cancel
                    // fails the download too.
                    if (iRetryCount >= 4 || m_CancellationTokenSource.IsCancellationRequested)
                    {
                        strErrMsg = "Error While  downloading file " + destinationPath + "All Retries....";
                        WriteErrorLog(new Exception(strErrMsg), strProjectGuid, strJobGuid, sessionId.ToString());
                        if (System.IO.File.Exists(destinationPath))
                        {
                            System.IO.File.Delete(destinationPath);
                        }
                        return false;
                    }
                    return true;
                }

                // The larger-file path appends each range in order, so the file position always
                // equals startOffset when a range begins.
                using (FileStream file = new FileStream(destinationPath, FileMode.Append))
                {
                    do
                    {
                        // The chunk start is recorded before the pause check, so a retry of this
                        // range rewinds to it.
                        long fileOldPosition = file.Position;
                        if (CheckCancellationAndPauseStatus(cloudDestination.GetDestinationPath().Substring(0, cloudDestination.GetDestinationPath().LastIndexOf('/')), strProjectGuid, strJobGuid, sessionId) == false)
                        {
                            break;
                        }
                        do
                        {
                            // This rewinds to the start of the current chunk before each retry, so
                            // a repeated chunk replaces its earlier attempt and the file offsets
                            // stay equal to the range offsets.
                            file.Position = fileOldPosition;

                            using (System.IO.BinaryWriter writes = new System.IO.BinaryWriter(file, System.Text.Encoding.UTF8, true))
                            {
                                // Each call asks only for the current range and returns its bytes.
                                byte[] responeBinaryData = DownloadFileInChunks(actualFileName, dropBoxConnection, dropBoxObject, strAuthAdmin, fileName, rev, destinationPath, ref strResponseStatusCode, ref strErrMsg, strProjectGuid, strJobGuid, sessionId, startOffset, endOffset);

                                if (strResponseStatusCode == "409")
                                {
                                    WriteErrorLog(new Exception("Because of your DropBox Account Retention Policy your file " + destinationPath + " version is no longer AvilableAnd Error is " + strErrMsg), strProjectGuid, strJobGuid, sessionId.ToString());
                                    return false;
                                }
                                if (strResponseStatusCode == "429" && responeBinaryData == null)
                                {
                                    WriteErrorLog(new Exception("Error While Getting bytes of File " + destinationPath + "  by \" To Many Requests\" " + "And Status Code " + strResponseStatusCode + string.Format(" And Error is {0} And Retry Count {1}", strErrMsg, iRetryCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                                    Thread.Sleep(15 * 1000);
                                }
                                else if (responeBinaryData == null)
                                {
                                    WriteErrorLog(new Exception("Error While Downloading file " + destinationPath + " And Error is " + strErrMsg + " Retry Count " + iRetryCount), strProjectGuid, strJobGuid, sessionId.ToString());
                                    if (NetworkInterface.GetIsNetworkAvailable() == false)
                                    {
                                        WriteErrorLog(new Exception(" No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                                        CReadWriteJobStatus cReadWriteJobStatus = new CReadWriteJobStatus();
                                        cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                                        while (NetworkInterface.GetIsNetworkAvailable() == false && m_CancellationTokenSource.IsCancellationRequested == false)
                                        {
                                            Thread.Sleep(1000);
                                        }
                                        WriteErrorLog(new Exception("Internet Avialble"), strProjectGuid, strJobGuid, sessionId.ToString());
                                        cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                                    }
                                }
                                else
                                {
                                    writes.Write(responeBinaryData);
                                    writes.Flush();
                                    CReadWriteCurrentProcessingDetails cReadWriteCurrentProcessingDetails = new CReadWriteCurrentProcessingDetails();
                                    // Progress is reported as the chunk length. With an exclusive
                                    // end offset this adds one byte over the actual chunk size.
                                    cReadWriteCurrentProcessingDetails.UpdateFileDetail(cloudDestination.GetDestinationPath(), ((endOffset - startOffset) + 1).ToString(), "0", strProjectGuid, strJobGuid, false);
                                    break;
                                }
                                // The count is declared once for the whole file, not per chunk.
                                // All chunks together get at most four failed tries before the
                                // download stops.
                                ++iRetryCount;
                                bRetry = true;
                                Thread.Sleep(iTimeInterval);
                                iTimeInterval *= 2;
                            }
                        } while (iRetryCount <= 3 && bRetry != false);
                        // A failed chunk after the last allowed try, or a cancel, ends the range
                        // loop. The cleanup below then deletes the partial file.
                        if (iRetryCount >= 4 || m_CancellationTokenSource.IsCancellationRequested)
                        {
                            strErrMsg = "Error While  downloading file " + destinationPath + "All Retries....";
                            WriteErrorLog(new Exception(strErrMsg), strProjectGuid, strJobGuid, sessionId.ToString());
                            break;
                        }

                        // When the end offset equals the file size, the last chunk has been
                        // written and no further request is made.
                        if (endOffset == fileSize)
                        {
                            break;
                        }

                        // The next chunk starts where the last one ended. The final chunk is cut
                        // to what remains. A 120MB file becomes the ranges 0–50MB, 50–100MB and
                        // 100–120MB, and the end offset lands exactly on fileSize, which ends the
                        // loop.
                        startOffset = endOffset;
                        if ((fileSize - endOffset) < chunkSize)
                        {
                            endOffset += fileSize - endOffset;
                        }
                        else
                        {
                            endOffset += chunkSize;
                        }
                    } while (endOffset <= fileSize);
                }
                // A cancelled or exhausted download leaves a partial temp file. It is deleted here
                // so a later pass never uploads a truncated file.
                if ((m_CancellationTokenSource.IsCancellationRequested && endOffset != fileSize) || iRetryCount >= 4)
                {
                    if (System.IO.File.Exists(destinationPath))
                    {
                        System.IO.File.Delete(destinationPath);
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The using blocks have closed the stream by the time this catch runs, so the
                // partial temp file can be deleted.
                if (System.IO.File.Exists(destinationPath))
                {
                    System.IO.File.Delete(destinationPath);
                }
                // The error text joins the messages of the inner-exception chain with two spaces.
                strErrMsg = ex.Message;
                Exception innerException = ex;
                while (innerException.InnerException != null)
                {
                    strErrMsg = strErrMsg + "  " + innerException.InnerException.Message;
                    innerException = innerException.InnerException;
                }
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }
        /// <summary>
        /// Records a finished file. It writes its final status into the backup-log buffer when
        /// logging is enabled, then adds its success and fail counts, an error entry if any, and
        /// the folder's running backed-up size to the folder's summary row. Counts arrive as text:
        /// "1" and "0" for success, "0" and "1" for failure, and "0" and "0" for an abort.
        /// </summary>
        private void UpdateFileDetailAndFolderDetail(CDropBoxObject folderObject, string fileName, string destinationPath, string fileStatus, string successFileCount, string failFileCount, string strProjectGuid, string strJobGuid, int sessionID, string errorDetail, string strBackupLogWriteOrNot)
        {
            try
            {
                CReadWriteBackupLog cReadWriteBackupLog = new CReadWriteBackupLog();

                CFileDetail fileDetail = new CFileDetail();
                // The source name is the folder's Windows path plus a backslash and the cleaned
                // file name.
                fileDetail.SourceFileName = folderObject.GetWindowPath() + "\\" + fileName;
                fileDetail.DestinationFileName = destinationPath;
                fileDetail.Status = fileStatus;
                fileDetail.ErrorDetail = errorDetail;
                fileDetail.FileId = destinationPath;
                if (strBackupLogWriteOrNot == "1")
                {

                    // Entries are keyed by destination path combined with the file name, which
                    // differs from the key used when the file was first recorded. The buffer is
                    // flushed to the backup log every 5000 entries, which bounds memory on large
                    // folders.
                    m_FilesDetails[Path.Combine(destinationPath, fileName)] = fileDetail;
                    if (m_FilesDetails.Count == 5000)
                    {
                        cReadWriteBackupLog.WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionID.ToString());
                        m_FilesDetails.Clear();
                    }
                }

                CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();
                CErrorDetail ce = new CErrorDetail();
                // An error entry is made only when errorDetail is not null. Failures pass
                // strErrMsg, which may be an empty string, while successes and aborts pass null.
                if (errorDetail != null)
                {
                    ce.FileName = Path.GetFileName(fileDetail.SourceFileName);
                    ce.ErrorInfo = fileDetail.ErrorDetail;
                }
                else
                {
                    ce = null;
                }
                // The size is read under the same lock as the add in DownLoadFile.
                long lTemp = 0;
                lock (lockTotalbackupInFOlder)
                {
                    lTemp = lTotalBackupSize;
                }
                // The folder key is the destination path up to its last '/', which matches the
                // FolderId written when the folder's summary row was created.
                cReadWriteBackupSummary.UpdateFolderDetail(successFileCount, failFileCount, ce, destinationPath.Substring(0, destinationPath.LastIndexOf('/')), strProjectGuid, strJobGuid, sessionID.ToString(), lTemp.ToString());
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionID.ToString());
            }

        }
        /// <summary>
        /// Sends one Dropbox files/download request for the byte range from startOffset up to
        /// endOfset, end excluded, and returns the bytes received, or null on failure. Team folders
        /// select the admin user, and the others select the owning user. strResponseStatusCode is
        /// written only in the branch where Chilkat reports the last method as failed. strErrMsg is
        /// written on connect, token and admin failures too.
        /// </summary>
        private byte[] DownloadFileInChunks(string actualFileName, CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, string strAuthAdmin, string fileName, string rev, string destinationPath, ref string strResponseStatusCode, ref string strErrMsg, string strProjectGuid, string strJobGuid, int sessionId, long startOffset, long endOfset)
        {
            try
            {
                Rest restCall = new Rest();

                bool autoReconnect = true;
                // Downloads go to the content host, while listing and revision calls use the API
                // host.
                bool success = restCall.Connect("content.dropboxapi.com", 443, true, autoReconnect);
                if (success != true)
                {
                    strErrMsg = "Error While making connection with dropbBox for file " + destinationPath;
                    return null;
                }

                string strAccessToken = dropBoxConnection.GetAccessToken();
                if (strAccessToken == null)
                {
                    // For a range 0 to 52428800 of "/Docs/a.txt", the message names that range and
                    // "/Docs/a.txt".
                    strErrMsg = string.Format("Error while getting token for chunk from {0} to {1} of file {2} ", startOffset, endOfset, dropBoxObject.GetPath() + "/" + actualFileName);
                    return null;
                }

                restCall.AddHeader("Authorization", "Bearer " + strAccessToken);

                JsonObject json = new JsonObject();
                if (dropBoxObject.GetFolderType() == "TeamFolder")
                {
                    if (strAuthAdmin == "")
                    {
                        // An admin lookup failure is logged here, and the caller sees a null
                        // result with strErrMsg set by the lookup.
                        if (dropBoxConnection.GetAuthenticatedAdmin(ref strErrMsg, ref strAuthAdmin) == false)
                        {
                            WriteErrorLog(new Exception("Error while creating Authentication Admin for file " + dropBoxObject.GetPath() + "/" + actualFileName + "And  Error is " + strErrMsg), strProjectGuid, strJobGuid, sessionId.ToString());
                            return null;
                        }
                    }
                    restCall.AddHeader("Dropbox-Api-Select-Admin", strAuthAdmin);
                    // For team folders, a specific revision is requested as the path "rev:<id>".
                    // For user folders, the real path is sent with a separate rev field. An empty
                    // rev means the current version.
                    if (rev != "")
                    {
                        json.AppendString("path", "rev:" + rev);
                    }
                    else
                    {
                        json.AppendString("path", dropBoxObject.GetPath() + "/" + actualFileName);
                    }
                }
                else
                {
                    restCall.AddHeader("Dropbox-Api-Select-User", dropBoxObject.GetUserID());
                    json.AppendString("path", dropBoxObject.GetPath() + "/" + actualFileName);
                    if (rev != "")
                    {
                        json.AppendString("rev", rev);
                    }
                }


                // The HTTP Range end is inclusive, so one is taken off the exclusive end offset.
                // For example, start 0 and end 52428800 sends "bytes=0-52428799", which is exactly
                // the 50MB chunk.
                string strRange = "bytes=" + startOffset.ToString() + "-" + (endOfset - 1).ToString();
                restCall.AddHeader("Range", strRange);
                // The file argument goes in the Dropbox-API-Arg header as JSON, because the
                // download request has no body.
                restCall.AddHeader("Dropbox-API-Arg", json.Emit());
                BinData requestBody = new BinData();
                restCall.EnableEvents = true;
                restCall.HeartbeatMs = 200;

                // Despite its name, requestBody receives the response content: FullRequestNoBodyBd
                // sends no body and fills the BinData with what comes back.
                success = restCall.FullRequestNoBodyBd("POST", "/2/files/download", requestBody);

                if (!success)
                {
                    // When no network is seen, the message is replaced with "No Internet". The
                    // status code is left unchanged, so an earlier 429 or 409 value in it still
                    // steers the caller.
                    if (NetworkInterface.GetIsNetworkAvailable() == false)
                    {
                        strErrMsg = "No Internet";
                    }
                    return null;
                }

                else if (restCall.LastMethodSuccess == false)
                {
                    // The status copied here is what FinalFileDownload compares with "409" and
                    // "429".
                    strResponseStatusCode = restCall.ResponseStatusCode.ToString();
                    strErrMsg = restCall.LastErrorText;
                    return null;
                }
                else
                {
                    if (success == true)
                    {
                        return requestBody.GetBinary();
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and null is returned, which the caller treats as a failed
                // try.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return null;
        }
        /// <summary>
        /// Called at every check point in the run. It returns false only when cancellation was
        /// requested, and it blocks while paused. strDestinationPath is the key of the summary row
        /// marked Paused and then Processing. StartBackup passes an empty string. Exceptions are
        /// logged and true is returned.
        /// </summary>
        private bool CheckCancellationAndPauseStatus(string strDestinationPath, string strProjectGuid, string strJobGuid, int sessionId)
        {
            try
            {

                // Cancellation is the only case that returns false. Pausing blocks here instead of
                // failing, so callers carry on after a resume.
                if (m_CancellationTokenSource.IsCancellationRequested)
                {
                    // Setting the message here makes an abort show in StartBackup's result.
                    m_strErrMsg = "Aborted By User";
                    return false;
                }

                // While paused, the calling thread sleeps in steps of two seconds, and the folder
                // and session show Paused. The state returns to Running/Processing only when the
                // pause ends without a cancel.
                if (bIsPaused)
                {
                    // The row and the session are marked Paused once, when the pause is first seen
                    // here, before the wait starts.
                    new CReadWriteBackupSummary().UpdateFolderStatus(strDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Paused", "");
                    new CReadWriteJobHistory().UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Paused");
                    while (bIsPaused && !m_CancellationTokenSource.IsCancellationRequested)
                    {//bIsPaused---volatile thats why use this
                        Thread.Sleep(2000);
                    }
                    if (!m_CancellationTokenSource.IsCancellationRequested)
                    {
                        new CReadWriteJobHistory().UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Running");
                        new CReadWriteBackupSummary().UpdateFolderStatus(strDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Processing", "");
                    }
                }

            }
            catch (Exception ex)
            {
                // Even after an exception, true is returned, so a failure to write a status does
                // not stop the run.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }

            return true;
        }
        /// <summary>
        /// Writes an exception to the job's error log through the shared logger. The caller
        /// attributes fill in file, member and line at each call site, so the log shows where
        /// WriteErrorLog was called from. For a message "A" with inner message "B", the text is
        /// "AB", then "StackTrace", then the outer stack trace.
        /// </summary>
        private void WriteErrorLog(Exception exception, string strProjectGuid, string strJobGuid, string strSessionId, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            try
            {
                string strStackTrace = exception.Message;
                Exception originalException = exception;
                // Messages of inner exceptions are joined with no separator, followed by the outer
                // stack trace.
                while (exception.InnerException != null)
                {
                    strStackTrace += exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                strStackTrace = strStackTrace + "StackTrace" + originalException.StackTrace;
                // Calls to the logger are serialised, because downloads on two threads can log at
                // the same time.
                lock (lockErrorLogFile)
                {
                    // CLogger is reached through GetInstance, and every call made from this class
                    // goes through this lock.
                    CLogger.GetInstance().WriteErrorLog(strStackTrace, strProjectGuid, strJobGuid, strSessionId, file, member, line);
                }
            }
            catch (Exception ex)
            {
                // If logging itself throws, the failure is written to the trace output instead.
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }
        /// <summary>
        /// Calls the Dropbox files/list_revisions endpoint for dropBoxObject's path plus name and
        /// returns the parsed response. It returns null on a connect, token, admin or transport
        /// failure, or on an exception. Token, admin and exception problems are logged here, while
        /// connect and transport failures are not. The body sends only the path.
        /// </summary>
        private JsonObject GetFileVersion(CDropBoxObject dropBoxObject, CDropBoxConnection dropBoxConnection, string strAuthAdmin, string name, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                JsonObject jsonObject = new JsonObject();
                // builder holds the request JSON and builder1 receives the response.
                StringBuilder builder = new StringBuilder();
                StringBuilder builder1 = new StringBuilder();

                Rest rest = new Rest();
                bool autoReconnect = true;

                bool success = rest.Connect("api.dropboxapi.com/", 443, true, autoReconnect);
                if (success != true)
                {
                    return null;
                }

                string strAccessToken = dropBoxConnection.GetAccessToken();
                if (strAccessToken == null)
                {
                    WriteErrorLog(new Exception("Error while getting token to get versions of file " + dropBoxObject.GetPath() + "/" + name + " "), strProjectGuid, strJobGuid, strSessionId.ToString());
                    return null;
                }
                rest.AddHeader("Authorization", "Bearer " + strAccessToken);
                if (dropBoxObject.GetFolderType() == "TeamFolder")
                {
                    string strErrMsg = "";
                    // As in the other requests, an admin found here is not passed back to the
                    // caller.
                    if (strAuthAdmin == "")
                    {
                        if (dropBoxConnection.GetAuthenticatedAdmin(ref strErrMsg, ref strAuthAdmin) == false)
                        {
                            WriteErrorLog(new Exception("Error while creating Authentication Admin for file " + dropBoxObject.GetPath() + "/" + name + "to get Version And Error is " + strErrMsg), strProjectGuid, strJobGuid, strSessionId.ToString());
                            return null;
                        }
                    }
                    rest.AddHeader("Dropbox-Api-Select-Admin", strAuthAdmin);
                }
                else
                {
                    rest.AddHeader("Dropbox-Api-Select-User", dropBoxObject.GetUserID());
                }
                rest.AddHeader("Content-Type", "application/json");
                JsonObject jsonData = new JsonObject();
                // The revision lookup uses the raw name from the listing, not the cleaned name.
                jsonData.UpdateString("path", dropBoxObject.GetPath() + "/" + name);
                jsonData.EmitSb(builder);

                // Only a transport failure returns null here. The response body is parsed whatever
                // status came back.
                if (rest.FullRequestSb("POST", "https://api.dropboxapi.com/2/files/list_revisions", builder, builder1) == false)
                {
                    return null;
                }
                jsonObject.LoadSb(builder1);
                return jsonObject;
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId.ToString());
            }
            return null;
        }
        /// <summary>
        /// Runs on the listing task started by the enumerators. It fetches the first page, then
        /// follows cursors while has_more is true, putting each page into the queue under
        /// lockQueue. Failed tries back off 5, 10, 20 and 40 seconds. When the tries run out, it
        /// sets m_taskStatus to Failed or to PartiallyComplete, which the enumerators read.
        /// Exceptions are logged.
        /// </summary>
        public void GetFilesAndFolders(CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, string strAuthAdmin, int sessionId, string strProjectGuid, string strJobGuid, string destnationPath)
        {
            try
            {
                // The status starts as "200" and is overwritten only by HTTP errors, so a 429
                // stays in it for later tries of this folder.
                string strStatusCode = "200";
                bool bRetry = false;
                // The count starts at 1 and the limit is 5, so there are four tries. It is not
                // reset after a good page, which means the tries are shared across all pages of
                // this folder.
                int iRetryCount = 1;
                // A null cursor means the next request is the first-page list_folder call. Any
                // other value goes to the continue call.
                string strParamater = null;
                int iTotalPagesCount = 0;
                int iTimeInterval = 5000;
                JsonObject jsonObj = null;
                // has_more starts false. After retries run out with no page, the outer loop also
                // ends.
                bool has_more = false;
                do
                {
                    do
                    {
                        String strErrMsg = "";

                        if (strParamater == null)
                        {
                            jsonObj = ChilkatApiCallForListing(ref strStatusCode, dropBoxConnection, dropBoxObject, strAuthAdmin, ref strErrMsg);
                        }
                        else
                        {
                            jsonObj = ChilkatApiCallForListingContinue(ref strStatusCode, dropBoxConnection, dropBoxObject, strAuthAdmin, strParamater, ref strErrMsg);
                        }
                        // A 429 from listing adds a 15 second wait before the normal doubling
                        // backoff of 5, 10, 20 and 40 seconds.
                        if (jsonObj == null && strStatusCode == "429")
                        {
                            Thread.Sleep(15 * 1000);
                        }
                        else if (jsonObj == null)
                        {
                            WriteErrorLog(new Exception("Error while Getting files and Folders of folder " + destnationPath + string.Format("And Error is {0} And Retry Count {1}", strErrMsg, iRetryCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                        }
                        else
                        {
                            lock (lockQueue)
                            {
                                queueJsonObjects.Enqueue(jsonObj);
                            }
                            ++iTotalPagesCount;

                            // The cursor from each page feeds the continue call. The loop goes on
                            // while has_more is true.
                            strParamater = jsonObj.StringOf("cursor");

                            has_more = jsonObj.BoolOf("has_more");
                            // Leaving the inner loop on success skips the retry wait.
                            break;
                        }
                        // While the machine has no network, the job is shown as suspended. The
                        // loop polls every second until the network returns or the run is
                        // cancelled. This time does not count as a retry.
                        if (NetworkInterface.GetIsNetworkAvailable() == false)
                        {
                            WriteErrorLog(new Exception("No Internet "), strProjectGuid, strJobGuid, sessionId.ToString());
                            CReadWriteJobStatus cReadWriteJobStatus = new CReadWriteJobStatus();
                            cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (NetworkInterface.GetIsNetworkAvailable() == false && m_CancellationTokenSource.IsCancellationRequested == false)
                            {
                                Thread.Sleep(1000);
                            }
                            // Running is written back even if the wait ended because of a cancel.
                            cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                        }
                        bRetry = true;
                        // Four failures raise the count through 2, 3, 4 and 5. At 5 the inner loop
                        // ends.
                        ++iRetryCount;
                        Thread.Sleep(iTimeInterval);
                        iTimeInterval *= 2;

                    } while (iRetryCount < 5 && bRetry != false);
                    // When no page was ever fetched, the folder is marked Failed and the waiting
                    // consumer loop exits. When some pages were fetched, it is PartiallyComplete,
                    // which the folder status logic counts as a failure.
                    if (iRetryCount >= 5 && iTotalPagesCount == 0)
                    {
                        WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder " + destnationPath + " In All Retries" + string.Format(" till Page Count {0}", iTotalPagesCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                        new CReadWriteBackupSummary().UpdateFolderStatus(destnationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                        lock (lockTaskStatus)
                        {
                            m_taskStatus = EnumTaskStatus.Failed;
                        }
                    }
                    else if (iRetryCount >= 5)
                    {
                        // Clearing the cursor and has_more ends the paging loop after the retries
                        // are used up, so no further continue requests are sent.
                        strParamater = null;
                        has_more = false;
                        WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder " + destnationPath + " In All Retries" + string.Format(" till Page Count {0}", iTotalPagesCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                        lock (lockTaskStatus)
                        {
                            m_taskStatus = EnumTaskStatus.PartiallyComplete;
                        }
                    }
                } while (has_more != false);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return;
        }
        /// <summary>
        /// Starts the pause tracker timer. It must run before any check point is reached for pauses
        /// to be seen.
        /// </summary>
        private void CreateTimer(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                // The pause tracker reads the job state file straight away and then every two
                // seconds. Pause requests therefore take effect within about two seconds, at the
                // next check point.
                m_timerToTrackPauseAndResume = new System.Threading.Timer((e) =>
                {
                    Tracker(strProjectGuid, strJobGuid, strSessionId);
                }, null,
            0, 2000);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        /// <summary>
        /// Cancels the run when the job status file says Stoping.
        /// </summary>
        private void KillJob(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                CReadWriteJobStatus cReadWriteJobStatusObject = new CReadWriteJobStatus();
                // The kill request arrives as Stoping in the job status file. Resetting it to
                // Ready after cancelling makes sure the cancel is acted on only once.
                if (cReadWriteJobStatusObject.ReadJobStatus(strProjectGuid, strJobGuid) == EnumJobState.Stoping)
                {
                    m_CancellationTokenSource.Cancel();
                    cReadWriteJobStatusObject.WriteOrUpdateJobStatus(EnumJobState.Ready, strProjectGuid, strJobGuid);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        /// <summary>
        /// Starts the kill timer. It polls KillJob at once and then every two seconds, so a stop
        /// request cancels the run within about two seconds.
        /// </summary>
        private void CreateTimerTOKillProcess(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                m_timerToKillProcess = new System.Threading.Timer((e) =>
                {
                    KillJob(strProjectGuid, strJobGuid, strSessionId);
                }, null,
            0, 2000);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        /// <summary>
        /// Maps job states from the status file onto both pause flags. Paused sets them, and
        /// Resuming clears them and writes Running. Any other state leaves the flags unchanged, so
        /// a pause holds until Resuming is read.
        /// </summary>
        private void Tracker(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                CReadWriteJobStatus cReadWriteJobStatus = new CReadWriteJobStatus();
                EnumJobState enumJobState = cReadWriteJobStatus.ReadJobStatus(strProjectGuid, strJobGuid);
                if (enumJobState == EnumJobState.Paused)
                {
                    // The plain field is set before the volatile one, and both always hold the
                    // same value.
                    bIsPausedNotVolatile = true;
                    bIsPaused = true;
                }
                else if (enumJobState == EnumJobState.Resuming)
                {
                    bIsPausedNotVolatile = false;
                    bIsPaused = false;
                    // Writing Running back acknowledges the resume, so the tracker does not
                    // handle the same resume twice.
                    cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        /// <summary>
        /// Builds a new destination implementation from the destination's type and credentials on
        /// each call. DownLoadFile calls it once per file, so all upload tries for that file share
        /// one instance.
        /// </summary>
        private ICloudDestinationImplementation GetDestinationImplementationClass(string strProjectGuid, string strJobGuid, string strSessionId, ICloudDestination cloudDestination)
        {
            try
            {
                // Azure is tested first, then AWS. The two types are checked independently of
                // m_DestinationImplementation.
                if (cloudDestination.GetDestinationType() == EnumDestinationType.backupToAzureBlobStorage)
                {
                    ICloudDestinationImplementation m_AzureDestinationImplementation1 = new CAzureDestinationImplementation(cloudDestination.GetCloudCredential());

                    return m_AzureDestinationImplementation1;
                }
                else if (cloudDestination.GetDestinationType() == EnumDestinationType.BackupToAWSS3)
                {
                    ICloudDestinationImplementation m_AWSDestinationImplementation1 = new CAWSDestinationImplementation(cloudDestination.GetCloudCredential());
                    return m_AWSDestinationImplementation1;
                }
            }
            catch (Exception ex)
            {
                // Any destination type other than Azure or AWS gives null here.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
            return null;
        }

    }
}

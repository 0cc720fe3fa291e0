/*
 * Backs up Dropbox folders to a local or network disk by rebuilding their folder tree and
 * downloading files, optionally with past revisions, through Chilkat REST calls. StartBackup walks
 * the selected folders. For each one, a thread-pool Task pages through list_folder and enqueues
 * the JSON pages into queueJsonObjects, while the calling thread dequeues them, downloads files
 * through DownLoadVersion, DownLoadFile and FinalFileDownload, and collects subfolders to recurse
 * into afterwards. The producer and the consumer share the per-folder counters, the page queue and
 * m_taskStatus under their locks, and all of these are reset when each folder starts. Two timers
 * started by StartBackup read the stored job state every two seconds to set the pause flag and
 * cancel the token, and the consuming and download loops check both through
 * CheckCancellationAndPauseStatus. Progress, summary, rename and per-file log records are written
 * through the CReadWrite classes as the work goes on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CloudInterfaces;
using System.Threading;
using ReadWriteXml;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace DropBoxImplementation
{
    /// <summary>
    /// Implements ICloudBackupEngine for Dropbox. One instance holds the state of one run: the
    /// listing queue, the per-folder counters, the pause flag, the cancellation source and the two
    /// polling timers.
    /// </summary>
    public class CDropBoxBackupEngine : ICloudBackupEngine
    {
        #region Objects declaration
        /// <summary>
        /// Bytes downloaded successfully in the folder now being processed. It is reset when a
        /// folder starts, grows only on a successful download in DownLoadFile, and is added to
        /// cSessionInfo.lTotalBackupSize when the folder ends or the run stops.
        /// </summary>
        long lTotalBackupSize;
        /// <summary>
        /// Guards queueJsonObjects, which the listing Task fills and the enumerating thread drains.
        /// </summary>
        private object lockQueue = new object();
        /// <summary>
        /// Guards m_taskStatus, which GetFilesAndFolders writes on the listing Task and the
        /// enumerate methods read.
        /// </summary>
        private object lockTaskStatus = new object();
        /// <summary>
        /// Serializes calls into CLogger, because the listing Task, the timer callbacks and the
        /// main thread can all log at the same time.
        /// </summary>
        private object lockErrorLogFile = new object();
        /// <summary>
        /// Message handed back to StartBackup's caller through strErrMsg.
        /// CheckCancellationAndPauseStatus sets it to "Aborted By User" and DownLoadFile sets it to
        /// "License Limit Exceeded".
        /// </summary>
        private volatile string m_strErrMsg = "";
        /// <summary>
        /// Cancelled by KillJob on its timer thread when the stored job state is Stoping; the wait
        /// and retry loops poll it.
        /// </summary>
        private volatile CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Pages of list_folder results for the current folder, in the order they arrived; cleared
        /// when a folder starts.
        /// </summary>
        private Queue<Chilkat.JsonObject> queueJsonObjects = new Queue<Chilkat.JsonObject>();
        /// <summary>
        /// Per-folder count of downloaded files. Together with lFailedFileCount and m_taskStatus it
        /// decides whether the folder's final status is Completed or Failed.
        /// </summary>
        private long lSuccessFileCount;
        /// <summary>
        /// Raised in DownLoadFile when all attempts fail or the server answers 409, and only when
        /// the run is not cancelled.
        /// </summary>
        private long lFailedFileCount;
        /// <summary>
        /// Backup-log entries keyed by the local destination path without any long-path prefix.
        /// DownLoadFile adds a Processing entry and UpdateFileDetailAndFolderDetail overwrites it
        /// with the result; the dictionary is flushed at 5000 entries and at the end of each
        /// folder.
        /// </summary>
        private Dictionary<string, CFileDetail> m_FilesDetails = new Dictionary<string, CFileDetail>();
        /// <summary>
        /// Set and cleared by Tracker on the timer thread; volatile so the sleeping loop in
        /// CheckCancellationAndPauseStatus sees the change.
        /// </summary>
        private volatile bool m_bIsPaused;
        /// <summary>
        /// The timers are kept in fields so they stay referenced for the whole run; a
        /// System.Threading.Timer with no live reference can be garbage collected and stop firing.
        /// </summary>
        private Timer m_timerToTrackPauseAndResume;
        private Timer m_timerToKillProcess;
        /// <summary>
        /// Result of the current folder's listing. It is set to Complete when a folder starts, and
        /// GetFilesAndFolders lowers it to Failed or PartiallyComplete when listing retries run
        /// out.
        /// </summary>
        private EnumTaskStatus m_taskStatus;
        #endregion
        /// <summary>
        /// Function to create all folders and files as it is from dropbox
        /// 1. For folder, call enumurate folder and method will create folder on local side
        /// 2. For file, get all versions and move files to local location
        /// </summary>
        /// <param name="dropBoxConnection">Connection Object for Dropbox</param>
        /// <param name="sourceSelectedObjects">Selected object Dropbox</param>
        /// <param name="cFilterInfo">Filter objects for backup like date filter,file type include, version info</param>
        /// <param name="destinationPath">Destination path</param>
        /// <param name="strProjectGuid">Project Guid</param>
        /// <param name="strJobGuid">Job Guid</param>
        /// <param name="sessionId">Session Id</param>
        /// <param name="bIsPaused">Backup pause status</param>
        /// <param name="strBackupLogWriteOrNot">1 =  Backog log enable, 0= disable</param>
        /// <param name="licenseValidator">Object to check purchase</param>
        public void StartBackup(ICloudConnection dropBoxConnection, List<ICloudObject> sourceSelectedObjects, IMigrationFilter cFilterInfo, string destinationPath, string strProjectGuid, string strJobGuid, int sessionId, ref bool bIsPaused, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CancellationTokenSource cancellationTokenSource, ref string strErrMsg, CSessionInfo cSessionInfo)
        {
            // Processes the selected objects one after another on the calling thread, each
            // according to its check state; an object with any other state is skipped. A false
            // return from either enumerate method means a download step returned false (license
            // limit, or revisions that could not be listed) and stops the remaining objects.
            try
            {
                //delete current processingdetails on job stat
                string strCurrentProcessedDetailFilePath = CPathHandle.GetCurrentProgreesDetailPath(strProjectGuid, strJobGuid);
                // Deleted so that the current-processing records start empty for this run.
                if (File.Exists(strCurrentProcessedDetailFilePath))
                {
                    File.Delete(strCurrentProcessedDetailFilePath);
                }

                // Both timers fire at once and then every 2000 ms. They are started before the
                // loop so that pause and stop requests are seen during the first folder.
                CreateTimer(strProjectGuid, strJobGuid, sessionId.ToString());
                CreateTimerTOKillProcess(strProjectGuid, strJobGuid, sessionId.ToString());

                // The cast expects the Dropbox connection type; any other ICloudConnection throws
                // InvalidCastException here, and the catch below logs it.
                CDropBoxConnection cDropBoxConnect = (CDropBoxConnection)dropBoxConnection;
                string strAuthAdmin = string.Empty;
                string strErr = string.Empty;

                // The admin identity is fetched once and passed down; team-folder requests send it
                // in Dropbox-Api-Select-Admin. If it comes back empty, each API helper tries to
                // fetch it again for its own request.
                cDropBoxConnect.GetAuthenticatedAdmin(ref strErr, ref strAuthAdmin);
                foreach (CDropBoxObject cFolderObject in sourceSelectedObjects)
                {
                    // No folder is active yet, so a pause at this point is recorded with an empty
                    // destination path.
                    if (CheckCancellationAndPauseStatus(strDestinationPath: "", strProjectGuid, strJobGuid, sessionId) == false)
                        break;

                    //Get Files and folders for selected folders
                    if (cFolderObject.GetCheckState() == DownloadType.DownloadWithFullHierarchy)
                    {
                        // Full hierarchy: the folder and all its subfolders, depth-first, each
                        // written as its own summary record.
                        if (EnumurateFullHierarchy(cDropBoxConnect, cFolderObject, cFilterInfo, destinationPath, strProjectGuid, strJobGuid, sessionId, strAuthAdmin, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                            break;
                    }
                    else if (cFolderObject.GetCheckState() == DownloadType.DownloadCurrentFolderOnly)
                    {
                        //Get Files for files 
                        if (EnumurateOnlyCurrentFolder(cDropBoxConnect, cFolderObject, cFilterInfo, destinationPath, strProjectGuid, strJobGuid, sessionId, strAuthAdmin, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                            break;
                    }
                    // Copied after each finished object; a break above leaves the value from the
                    // previous object.
                    strErrMsg = m_strErrMsg;
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole run; it is logged and not rethrown.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
        }

        /// <summary>
        /// Functon to Download all files and folders for dropbox folder with Sub Folders
        /// </summary>
        /// <param name="dropBoxConnection"></param>
        /// <param name="dropBoxObject"></param>
        /// <param name="migrationFilter"></param>
        /// <param name="destinationPath"></param>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="sessionId"></param>
        /// <param name="strAuthAdmin"></param>
        /// <param name="strBackupLogWriteOrNot"></param>
        /// <param name="licenseValidator"></param>
        private bool EnumurateFullHierarchy(CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, IMigrationFilter migrationFilter, string destinationPath, string strProjectGuid, string strJobGuid, int sessionId, string strAuthAdmin, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            // Backs up one Dropbox folder and then recurses into its subfolders. It returns false
            // only when a download step returned false, which callers use to stop the whole run.
            // Failures that affect only this folder are recorded in the summary and return true,
            // so sibling folders continue.
            try
            {
                // Per-folder state lives in fields, so it is reset here. A recursive call for a
                // subfolder starts only after this folder's queue, counters and final status are
                // finished with, so this reset never clears a folder that is still in progress.
                lTotalBackupSize = 0;
                lSuccessFileCount = 0;
                lFailedFileCount = 0;

                lock (lockQueue)
                    queueJsonObjects.Clear();
                lock (lockTaskStatus)
                    m_taskStatus = EnumTaskStatus.Complete;

                m_FilesDetails.Clear();

                // Kept because AddProgressStatusAndCreateFolder rewrites destinationPath through
                // ref. Subfolders carry their full window path from the root, so they must be
                // joined to this original root and not to this folder's path. Example: root
                // D:\Backup with window path Team\Docs gives D:\Backup\Team\Docs here; the child
                // Team\Docs\Img is later joined to D:\Backup, giving D:\Backup\Team\Docs\Img.
                string strActualDestinationPath = destinationPath;

                // On success destinationPath holds the full local folder path. Once the path
                // passes 248 characters it carries a \\?\ or \\?\UNC\ prefix.
                if (AddProgressStatusAndCreateFolder(dropBoxObject, ref destinationPath, strProjectGuid, strJobGuid, sessionId, cSessionInfo) == true)
                {
                    // Trimmed here and again in DownLoadFile, so the summary, progress and
                    // backup-log keys all use the same form of the path.
                    destinationPath = destinationPath.Trim();
                    // Registers the folder as in progress; it is removed after all pages have been
                    // consumed.
                    new CReadWriteCurrentProcessingDetails().AddFolderDetail(new CurrentProcessedFolderDetail
                    {
                        FolderPath = destinationPath,
                        FolderName = Path.GetFileName(destinationPath),
                        TotalFileCount = "0",
                        ProcessedFileCount = "0",
                    }, strProjectGuid, strJobGuid);
                    CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();
                    // The summary record starts as Processing with zero counts.
                    // UpdateFileDetailAndFolderDetail adds to it for each file, and
                    // UpdateFolderStatus sets the final status.
                    cReadWriteBackupSummary.WriteBackupSummary(new CFolderDetail
                    {
                        SourcePath = dropBoxObject.GetWindowPath(),
                        DestinationPath = destinationPath,
                        SuccessFileCount = "0",
                        FailFileCount = "0",
                        Status = "Processing",
                        ErrorDetails = null,
                        FolderId = destinationPath,
                        FolderProcessedEndTime = "",
                        TotalSizeBackup = "0"
                    }, strProjectGuid, strJobGuid, sessionId.ToString());

                    // Subfolders are collected while the pages are consumed and processed only
                    // after this folder's files. Recursion therefore never runs while this
                    // folder's listing Task still shares the queue and status fields.
                    List<CDropBoxObject> cSubFolderObjects = new List<CDropBoxObject>();

                    //Using Task for Asynchronously Enumurating All Folders

                    Task listingTask = Task.Run(() => GetFilesAndFolders(dropBoxConnection, dropBoxObject, strAuthAdmin, sessionId, strProjectGuid, strJobGuid, destinationPath));

                    // The listing runs on a thread-pool Task and fills queueJsonObjects page by
                    // page. This thread first waits, polling once a second, until a page arrives
                    // or the listing marks itself Failed; a cancellation also ends the wait.
                    int jsonObjectCount = 0;
                    EnumTaskStatus backupTaskStatus = EnumTaskStatus.Processing;

                    lock (lockQueue)
                        jsonObjectCount = queueJsonObjects.Count;

                    //Waiting For the JsonObject and EnumTaskStatus
                    lock (lockTaskStatus)
                        backupTaskStatus = m_taskStatus;

                    while (!(m_cancellationTokenSource.IsCancellationRequested))
                    {
                        if (jsonObjectCount == 0 && backupTaskStatus != EnumTaskStatus.Failed)
                        {
                            Thread.Sleep(1000);

                            lock (lockQueue)
                                jsonObjectCount = queueJsonObjects.Count;

                            //Updating the EnumtaskStatus for next iteration
                            lock (lockTaskStatus)
                                backupTaskStatus = m_taskStatus;
                        }
                        else
                            break;
                    }


                    // A Failed status means the listing ran out of retries. The folder is marked
                    // Failed and true is returned, so the remaining selected objects still run.
                    if (backupTaskStatus == EnumTaskStatus.Failed)
                    {
                        cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                        return true;
                    }

                    // The count is checked again on every pass, and the loop also waits while the
                    // listing task runs, so pages that arrive after the queue runs empty are still
                    // consumed.
                    while (queueJsonObjects.Count() != 0 || listingTask.IsCompleted == false)
                    {
                        Chilkat.JsonObject jsonObject = null;

                        // The dequeue happens under the lock because the listing Task may be
                        // enqueuing at the same moment. The lock is released before the page is
                        // processed, so the producer is not blocked during downloads.
                        lock (lockQueue)
                            if (queueJsonObjects.Count != 0)
                                jsonObject = queueJsonObjects.Dequeue();
                        // No page yet while the listing is still running: wait a second and poll
                        // again.
                        if (jsonObject == null)
                        {
                            Thread.Sleep(1000);
                            continue;
                        }

                        // entries holds this page's items. list_folder is called with
                        // recursive=false, so only direct children appear.
                        int length = jsonObject.SizeOfArray("entries");

                        for (int i = 0; i < length; i++)
                        {
                            // A false result (cancelled) ends only this page's loop. The outer
                            // loop keeps dequeuing, and each later page breaks at its first entry,
                            // until the listing Task completes.
                            if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                                break;

                            jsonObject.I = i;

                            //Get tag name to distingush file and folder
                            string strTag = jsonObject.StringOf("entries[i].\".tag\"");

                            //Common to both files and folders
                            string strName = jsonObject.StringOf("entries[i].name");

                            //Different for files and Folder
                            string strClient_Modified = jsonObject.StringOf("entries[i].client_modified");

                            var rev = jsonObject.StringOf("entries[i].rev");

                            long fileSize = Convert.ToInt64(jsonObject.StringOf("entries[i].size"));

                            // Any entry whose tag is not file is treated as a folder and queued
                            // for recursion.
                            if (strTag == "file")
                            {
                                //Downloading Files
                                if (DownLoadVersion(dropBoxConnection, dropBoxObject, destinationPath, strName, fileSize, strClient_Modified, strProjectGuid, strJobGuid, sessionId, strAuthAdmin, migrationFilter, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                                {
                                    // Before the run stops, this folder's downloaded bytes and the
                                    // folder itself are still added to the session totals.
                                    cSessionInfo.lTotalBackupSize += lTotalBackupSize;
                                    cSessionInfo.lTotalSuccessFolderCount += 1;
                                    return false;
                                }
                            }
                            else
                            {
                                //Stroing all the  folders in the current folder in queue for folder recursion
                                CDropBoxObject cDropBoxSubFolderObject = new CDropBoxObject();

                                cDropBoxSubFolderObject.SetName(jsonObject.StringOf("entries[i].name"));
                                // The API path is joined with "/" and the local mirror path with
                                // the platform separator. The child inherits the check state, folder type and user
                                // so the same headers and recursion mode apply.
                                cDropBoxSubFolderObject.SetPath(dropBoxObject.GetPath() + "/" + jsonObject.StringOf("entries[i].name"));
                                cDropBoxSubFolderObject.SetWindowPath(Path.Combine(dropBoxObject.GetWindowPath(), jsonObject.StringOf("entries[i].name")));
                                cDropBoxSubFolderObject.SetCheckState(dropBoxObject.GetCheckState());
                                cDropBoxSubFolderObject.SetSize(0);
                                cDropBoxSubFolderObject.SetTypeString("Folder");
                                cDropBoxSubFolderObject.SetFolderType(dropBoxObject.GetFolderType());
                                cDropBoxSubFolderObject.SetUserID(dropBoxObject.GetUserID());
                                cDropBoxSubFolderObject.SetId(jsonObject.StringOf("entries[i].id"));

                                cSubFolderObjects.Add(cDropBoxSubFolderObject);
                            }
                        }
                    }
                    // All pages have been consumed and the listing Task has finished, so the
                    // folder leaves the in-progress list.
                    new CReadWriteCurrentProcessingDetails().RemoveFolderDetail(destinationPath, strProjectGuid, strJobGuid);
                    string strEndTime = DateTime.Now.ToString();

                    // Session totals grow once per folder, including folders that end with failed
                    // files.
                    cSessionInfo.lTotalBackupSize += lTotalBackupSize;
                    cSessionInfo.lTotalSuccessFolderCount += 1;

                    //Writing backup log

                    if (strBackupLogWriteOrNot == "1")
                    {
                        // Entries left below the 5000-entry batch size are flushed here, so each
                        // folder's log is written before the next folder clears the dictionary.
                        if (m_FilesDetails.Count != 0)
                        {
                            new CReadWriteBackupLog().WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionId.ToString());
                            m_FilesDetails.Clear();
                        }
                    }
                    // Cancellation takes precedence over the file counts.
                    if (m_cancellationTokenSource.IsCancellationRequested)
                    {
                        cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Aborted By User", strEndTime);
                    }
                    else
                    {
                        // The status is read again because the listing Task may have lowered it
                        // after the first wait.
                        lock (lockTaskStatus)
                            backupTaskStatus = m_taskStatus;

                        // Completed requires no failed files and a Complete listing, whether or
                        // not any file was downloaded. Failed is written for any failed file or
                        // for a PartiallyComplete listing. Example: 4 downloaded, 0 failed,
                        // Complete gives Completed; 4 downloaded, 1 failed gives Failed. A Failed
                        // listing with no failed files matches neither branch and leaves the
                        // summary status unchanged.
                        if ((lSuccessFileCount == 0 && lFailedFileCount == 0 && backupTaskStatus == EnumTaskStatus.Complete) || (lSuccessFileCount != 0 && lFailedFileCount == 0 && backupTaskStatus == EnumTaskStatus.Complete))
                            cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Completed", strEndTime);

                        else if ((lSuccessFileCount != 0 && lFailedFileCount == 0 && backupTaskStatus == EnumTaskStatus.PartiallyComplete) || (lSuccessFileCount == 0 && lFailedFileCount == 0 && backupTaskStatus == EnumTaskStatus.PartiallyComplete) || lFailedFileCount != 0)
                            cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", strEndTime);
                    }

                    // Depth-first: each subfolder, with its own subfolders, is fully processed
                    // before the next sibling. Every call resets the shared per-folder fields,
                    // which is why this loop runs only after this folder's status is final.
                    foreach (CDropBoxObject cSubFolderObject in cSubFolderObjects)
                    {
                        if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                            break;

                        //Backup process start from here again
                        if (EnumurateFullHierarchy(dropBoxConnection, cSubFolderObject, migrationFilter, strActualDestinationPath, strProjectGuid, strJobGuid, sessionId, strAuthAdmin, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                            return false;
                    }
                    return true;
                }
                else
                {
                    // Reached when AddProgressStatusAndCreateFolder returned false, which includes
                    // the case where every segment of the path already existed. A Failed summary
                    // record is written and true is returned, so other folders continue.
                    CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();
                    cReadWriteBackupSummary.WriteBackupSummary(new CFolderDetail
                    {
                        SourcePath = dropBoxObject.GetWindowPath(),
                        DestinationPath = destinationPath + "\\" + dropBoxObject.GetWindowPath(),
                        SuccessFileCount = "0",
                        FailFileCount = "0",
                        Status = "Failed",
                        ErrorDetails = null,
                        FolderId = destinationPath + "\\" + dropBoxObject.GetWindowPath(),
                        FolderProcessedEndTime = DateTime.Now.ToString(),
                        TotalSizeBackup = "0"
                    }, strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and the method returns true, so the caller moves on to the
                // next folder.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }

        /// <summary>
        /// Function to create progress status and destination folder as it is with hirarchy
        /// </summary>
        /// <param name="folderObject">Source folder object</param>
        /// <param name="destinationPath">Destination folder path</param>
        /// <param name="strProjectGuid">Project Guid</param>
        /// <param name="strJobGuid">JobGuid</param>
        /// <returns></returns>
        /// 
        private bool AddProgressStatusAndCreateFolder(CDropBoxObject folderObject, ref string destinationPath, string strProjectGuid, string strJobGuid, int sessionId, CSessionInfo cSessionInfo)
        {
            // Returns true only when this call created at least one directory segment; if every
            // segment already existed, or creating one threw, the result is false. destinationPath
            // is extended in place to the folder's full local path.
            bool bCreateFolder = false;
            try
            {
                CReadWriteProgressStatus cReadWriteProgressStatus = new CReadWriteProgressStatus();
                cReadWriteProgressStatus.WriteOrUpdateJobStatus("Start Processing folder " + folderObject.GetPath(), strProjectGuid, strJobGuid);
                Validator cValidator = new Validator();
                // The window path is split on the platform separator, and each segment is cleaned
                // by ReplaceInvalidChar before it is joined back.
                string[] folderDetailsObject = folderObject.GetWindowPath().Split(Path.DirectorySeparatorChar);
                for (int nObject = 0; nObject < folderDetailsObject.Length; nObject++)
                {
                    string folderObjectName = folderDetailsObject[nObject];
                    cValidator.ReplaceInvalidChar(ref folderObjectName, @"*:?<>|\/""");
                    folderDetailsObject[nObject] = folderObjectName;
                }
                // These flags make sure the long-path prefix is added at most once, even though
                // later segments keep the path above the limit.
                bool bIsLongPathFlag = false;
                bool bIsNetworkPathFlag = false;
                foreach (string path in folderDetailsObject)
                {
                    destinationPath = Path.Combine(destinationPath, path);
                    // 248 is the classic Windows limit for a directory path, and past it the
                    // extended-length prefix is added. A UNC path such as \\server\share\... loses
                    // its two leading backslashes and becomes \\?\UNC\server\share\...; a drive
                    // path such as D:\... becomes \\?\D:\....
                    if (destinationPath.Length >= 248)
                    {
                        if (IsNetworkPathForLogPathExist(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString()) == true)
                        {
                            // Once a drive path has been prefixed it starts with a backslash, so
                            // it would test as a network path on the next segment; checking
                            // bIsLongPathFlag here stops a second prefix from being added.
                            if (bIsNetworkPathFlag == false && bIsLongPathFlag == false)
                            {
                                destinationPath = destinationPath.Substring(2);
                                destinationPath = @"\\?\UNC\" + destinationPath;
                                bIsNetworkPathFlag = true;
                            }
                        }
                        else
                        {
                            if (bIsLongPathFlag == false)
                            {
                                destinationPath = @"\\?\" + destinationPath;
                                bIsLongPathFlag = true;
                            }
                        }
                    }
                    // A file with the same name as the folder segment blocks directory creation.
                    // It is moved aside to the next free name (name_1, name_2, ...), and the
                    // rename is recorded in the summary and counted in the session.
                    if (File.Exists(destinationPath))
                    {
                        string newName = GetRenamedFileName(sessionId, strProjectGuid, strJobGuid, destinationPath);
                        File.Move(destinationPath, newName);
                        string FolderPath = "";
                        if (destinationPath.Length - path.Length < 248)
                        {
                            FolderPath = Path.GetDirectoryName(destinationPath.Substring(4));
                        }
                        else
                        {
                            FolderPath = Path.GetDirectoryName(destinationPath);
                        }
                        CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();
                        cReadWriteBackupSummary.WriteRenameDetails(new CRenameFileDetail
                        {
                            OldFileName = destinationPath,
                            NewFileName = newName
                        }, FolderPath, strProjectGuid, strJobGuid, sessionId.ToString());
                        cSessionInfo.lTotalRenameCount += 1;
                    }
                    try
                    {
                        // An existing directory leaves bCreateFolder as it was; only a segment
                        // created here sets it.
                        if (!Directory.Exists(destinationPath) && Directory.CreateDirectory(destinationPath) != null)
                            bCreateFolder = true;
                    }
                    catch (Exception ex)
                    {
                        // A failure stops building the path, and destinationPath keeps the
                        // segments added so far.
                        WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
                        bCreateFolder = false;
                        break;
                    }
                }
                cReadWriteProgressStatus.WriteOrUpdateJobStatus("Creating folder " + destinationPath + " in Local....", strProjectGuid, strJobGuid);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return bCreateFolder;
        }

        /// <summary>
        /// To Get jsonFormat String for Files And Folders
        /// </summary>
        /// <param name="strStatusCode">Response Status</param>
        /// <param name="dropBoxConnection">Connection Object</param>
        /// <param name="dropBoxObject">Dropbox Folder Object </param>
        /// <param name="strAuthAdmin">Auth Admin name for team Folder</param>
        /// <param name="strErrMsg">Error Message</param>
        /// <returns></returns>
        private Chilkat.JsonObject ChilkatApiCallForListing(ref string strStatusCode, CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, string strAuthAdmin, ref string strErrMsg)
        {
            // Returns the first list_folder page for the folder, or null on a connection, token,
            // admin or HTTP error, with strErrMsg describing the problem. strStatusCode is written
            // only for HTTP status 400 and above, which lets callers tell a 429 throttle from
            // other failures; on other paths it keeps the caller's value. After an exception the
            // empty JsonObject created here is returned, not null.
            Chilkat.JsonObject jsonreCut = new Chilkat.JsonObject();
            try
            {
                Chilkat.Rest restConn = new Chilkat.Rest();

                //  Connect using TLS.
                bool bAutoReconnect = true;
                int port = 443;
                bool bTls = true;

                if (restConn.Connect("api.dropboxapi.com/", port, bTls, bAutoReconnect) != true)
                {
                    strErrMsg = "Error while Making Connection with Dropbox before Sending Request to Get Files And Folders of folder" + dropBoxObject.GetPath() + @"And Method Name :ChilkatApiCallForListing()";
                    return null;
                }
                //   A JSON request body is required...
                Chilkat.JsonObject json = new Chilkat.JsonObject();
                // recursive=false lists only direct children, because the engine recurses by
                // itself so that each folder gets its own summary record. Mounted folders are
                // included and deleted entries are not.
                json.UpdateString("path", dropBoxObject.GetPath());
                json.UpdateBool("recursive", false);
                json.UpdateBool("include_media_info", false);
                json.UpdateBool("include_deleted", false);
                json.UpdateBool("include_has_explicit_shared_members", false);
                json.UpdateBool("include_mounted_folders", true);
                // Adds the "Authorization: Bearer {access_token}" header...
                string strAuthToken = dropBoxConnection.GetAccessToken();
                if (strAuthToken == null)
                {
                    strErrMsg = "Error while getting token to get files and folders of folder " + dropBoxObject.GetPath() + @" Method name ChilkatApiCallForListing()And Method Name :ChilkatApiCallForListing()";
                    return null;
                }

                restConn.AddHeader("Authorization", "Bearer " + strAuthToken);
                restConn.AddHeader("Content-Type", "application/json");

                // Team folders are read as an admin through Dropbox-Api-Select-Admin. Other
                // folders act as the member named by the object's user ID, through
                // Dropbox-Api-Select-User.
                if (dropBoxObject.GetFolderType() == "TeamFolder")
                {
                    // strAuthAdmin is passed by value, so an admin fetched here is used only for
                    // this request.
                    if (strAuthAdmin == "" && (dropBoxConnection.GetAuthenticatedAdmin(ref strErrMsg, ref strAuthAdmin) != true))
                    {
                        string strLog = "Error while creating Authentication Admin for folder " + dropBoxObject.GetPath() + " to get their Files and Folders" + @" And  Error is " + strErrMsg + @"And Method Name :ChilkatApiCallForListing()";
                        strErrMsg = strLog;
                        return null;
                    }
                    restConn.AddHeader("Dropbox-Api-Select-Admin", strAuthAdmin);
                }
                else
                {
                    restConn.AddHeader("Dropbox-Api-Select-User", dropBoxObject.GetUserID());
                }

                Chilkat.StringBuilder sbRequestBody = new Chilkat.StringBuilder();
                json.EmitSb(sbRequestBody);

                Chilkat.StringBuilder sbResponseBody = new Chilkat.StringBuilder();
                // A false result ends the call; HTTP error statuses are checked separately below.
                if (restConn.FullRequestSb("POST", "https://api.dropboxapi.com/2/files/list_folder", sbRequestBody, sbResponseBody) != true)
                {
                    strErrMsg = @"Error while getting Files and Folder And Error is " + restConn.LastErrorText + @" And Folder Path is " + dropBoxObject.GetPath() + @"And Method Name :ChilkatApiCallForListing()";
                    return null;
                }

                int respStatusCode = restConn.ResponseStatusCode;
                if (respStatusCode >= 400)
                {
                    strStatusCode = respStatusCode.ToString();
                    // The message carries the status, response headers and body for the log.
                    strErrMsg = @"Response Status Code =
" + Convert.ToString(respStatusCode) + "Response Header:\n" + restConn.ResponseHeader + "Response Body:\n" + sbResponseBody.GetAsString() + " And Folder Path is " + dropBoxObject.GetPath() + @" And Method Name :ChilkatApiCallForListing()";
                    return null;
                }
                jsonreCut.LoadSb(sbResponseBody);
            }
            catch (Exception ex)
            {
                // Inner exception messages and the outer stack trace are appended, so the log
                // shows the whole chain.
                strErrMsg = ex.Message;
                Exception originalException = ex;
                while (ex.InnerException != null)
                {
                    strErrMsg += " " + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMsg += " " + originalException.StackTrace;
            }


            return jsonreCut;
        }

        /// <summary>
        /// To Get jsonFormat string for files and folders in current folder using cursor as continuation
        /// </summary>
        /// <param name="strResponseCode">Response status</param>
        /// <param name="dropBoxConnection">Connection Object</param>
        /// <param name="dropBoxObject">Dropbox Folder Object </param>
        /// <param name="strAuthAdmin">Auth Admin name for team Folder</param>
        /// <param name="strCursor">Cursor value for  continue this folder</param>
        /// <param name="strErrMsg">Error Message</param>
        /// <returns></returns>
        private Chilkat.JsonObject ChilkatApiCallForListingContinue(ref string strResponseCode, CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, string strAuthAdmin, string strCursor, ref string strErrMsg)
        {
            // Fetches the next page for the cursor from the previous page through
            // list_folder/continue, with the same connection, header and error rules as
            // ChilkatApiCallForListing.
            Chilkat.JsonObject jsonreCut = new Chilkat.JsonObject();
            try
            {
                Chilkat.Rest restConn = new Chilkat.Rest();

                //  Connect using TLS.
                bool bAutoReconnect = true;
                int port = 443;
                bool bTls = true;

                if (restConn.Connect("api.dropboxapi.com/", port, bTls, bAutoReconnect) != true)
                {
                    strErrMsg = "Error while Making Connection with Dropbox before Sending Request to Get Files And Folders of folder" + dropBoxObject.GetPath() + @" Method name :ChilkatApiCallForListingContinue()";
                    return null;
                }
                //   A JSON request body is required...
                Chilkat.JsonObject json = new Chilkat.JsonObject();
                // Only the cursor is sent; the path and options from the first list_folder request
                // travel inside it.
                json.UpdateString("cursor", strCursor);

                // Adds the "Authorization: Bearer {access_token}" header...
                string strAuthToken = dropBoxConnection.GetAccessToken();
                if (strAuthToken == null)
                {
                    strErrMsg = "Error while getting token to get files and folders of folder " + dropBoxObject.GetPath() + @" Method name : ChilkatApiCallForListingContinue()";
                    return null;
                }
                restConn.AddHeader("Authorization", "Bearer " + strAuthToken);
                restConn.AddHeader("Content-Type", "application/json");

                if (dropBoxObject.GetFolderType() == "TeamFolder")
                {
                    if (strAuthAdmin == "" && (dropBoxConnection.GetAuthenticatedAdmin(ref strErrMsg, ref strAuthAdmin) != true))
                    {
                        string strLog = "Error while creating Authentication Admin for folder " + dropBoxObject.GetPath() + " to get their Files and Folders" + @" And  Error is " + strErrMsg + @" And Method Name : ChilkatApiCallForListingContinue()";
                        strErrMsg = strLog;
                        return null;
                    }
                    restConn.AddHeader("Dropbox-Api-Select-Admin", strAuthAdmin);
                }
                else
                {
                    restConn.AddHeader("Dropbox-Api-Select-User", dropBoxObject.GetUserID());
                }

                Chilkat.StringBuilder sbRequestBody = new Chilkat.StringBuilder();
                json.EmitSb(sbRequestBody);

                Chilkat.StringBuilder sbResponseBody = new Chilkat.StringBuilder();
                if (restConn.FullRequestSb("POST", "https://api.dropboxapi.com/2/files/list_folder/continue", sbRequestBody, sbResponseBody) != true)
                {
                    strErrMsg = @"Error while getting Files and Folder And Error is " + restConn.LastErrorText + @" And Folder Path is " + dropBoxObject.GetPath() + @"And Method Name : ChilkatApiCallForListingContinue()";
                    return null;
                }

                int respStatusCode = restConn.ResponseStatusCode;
                if (respStatusCode >= 400)
                {
                    strResponseCode = respStatusCode.ToString();

                    strErrMsg = @"Response Status Code =
" + Convert.ToString(respStatusCode) + "Response Header:\n" + restConn.ResponseHeader + "Response Body:\n" + sbResponseBody.GetAsString() + " And Folder Path is " + dropBoxObject.GetPath() + @" And Method Name :ChilkatApiCallForListingContinue()";
                    return null;
                }
                jsonreCut = new Chilkat.JsonObject();
                jsonreCut.LoadSb(sbResponseBody);
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                Exception originalException = ex;
                while (ex.InnerException != null)
                {
                    strErrMsg += " " + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMsg += " " + originalException.StackTrace;
            }

            return jsonreCut;
        }

        /// <summary>
        /// Function to Download all files in current folders only and skip sub folders
        /// </summary>
        /// <param name="dropBoxConnection"></param>
        /// <param name="dropBoxObject"></param>
        /// <param name="migrationFilter"></param>
        /// <param name="destinationPath"></param>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="sessionId"></param>
        /// <param name="strAuthAdmin"></param>
        /// <param name="strBackupLogWriteOrNot"></param>
        /// <param name="licenseValidator"></param>
        private bool EnumurateOnlyCurrentFolder(CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, IMigrationFilter migrationFilter, string destinationPath, string strProjectGuid, string strJobGuid, int sessionId, string strAuthAdmin, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            // Downloads only the files directly in one folder, following the same wait, consume
            // and status steps as EnumurateFullHierarchy. Subfolders are not descended into.
            try
            {
                lTotalBackupSize = 0;
                lSuccessFileCount = 0;
                lFailedFileCount = 0;

                lock (lockQueue)
                    queueJsonObjects.Clear();
                lock (lockTaskStatus)
                    m_taskStatus = EnumTaskStatus.Complete;

                m_FilesDetails.Clear();
                // destinationPath itself is rewritten by the call here; no copy of the root is
                // kept, because this method does not recurse.
                if (AddProgressStatusAndCreateFolder(dropBoxObject, ref destinationPath, strProjectGuid, strJobGuid, sessionId, cSessionInfo) == true)
                {
                    destinationPath = destinationPath.Trim();
                    new CReadWriteCurrentProcessingDetails().AddFolderDetail(new CurrentProcessedFolderDetail
                    {
                        FolderPath = destinationPath,
                        FolderName = Path.GetFileName(destinationPath),
                        TotalFileCount = "0",
                        ProcessedFileCount = "0",
                    }, strProjectGuid, strJobGuid);
                    CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();
                    cReadWriteBackupSummary.WriteBackupSummary(new CFolderDetail
                    {
                        SourcePath = dropBoxObject.GetWindowPath(),
                        DestinationPath = destinationPath,
                        SuccessFileCount = "0",
                        FailFileCount = "0",
                        Status = "Processing",
                        ErrorDetails = null,
                        FolderId = destinationPath,
                        FolderProcessedEndTime = "",
                        TotalSizeBackup = "0"

                    }, strProjectGuid, strJobGuid, sessionId.ToString());

                    List<CDropBoxObject> cSubFolderObjects = new List<CDropBoxObject>();

                    //Using Task for Asynchronously Enumurating All Folders
                    Task listingTask = Task.Run(() => GetFilesAndFolders(dropBoxConnection, dropBoxObject, strAuthAdmin, sessionId, strProjectGuid, strJobGuid, destinationPath));

                    // Waits, like EnumurateFullHierarchy, for the first page or a Failed listing.
                    int jsonObjectCount = 0;
                    EnumTaskStatus backupTaskStatus = EnumTaskStatus.Processing;

                    lock (lockQueue)
                        jsonObjectCount = queueJsonObjects.Count;

                    //Waiting for the JsonObject and EnumTaskStatus
                    lock (lockTaskStatus)
                        backupTaskStatus = m_taskStatus;

                    while (!m_cancellationTokenSource.IsCancellationRequested)
                    {
                        if (jsonObjectCount == 0 && backupTaskStatus != EnumTaskStatus.Failed)
                        {
                            Thread.Sleep(1000);
                            lock (lockQueue)
                                jsonObjectCount = queueJsonObjects.Count;

                            //Updating the EnumtascStatus for next iteration
                            lock (lockTaskStatus)
                                backupTaskStatus = m_taskStatus;
                        }
                        else
                            break;
                    }

                    if (backupTaskStatus == EnumTaskStatus.Failed)
                    {
                        cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                        return true;
                    }

                    // Keeps consuming while pages are queued or the listing Task is still running,
                    // so pages that arrive late are not missed.
                    while (queueJsonObjects.Count() != 0 || listingTask.IsCompleted == false)
                    {
                        Chilkat.JsonObject jsonObject = null;
                        lock (lockQueue)
                            if (queueJsonObjects.Count != 0)
                                jsonObject = queueJsonObjects.Dequeue();
                        if (jsonObject == null)
                        {
                            Thread.Sleep(1000);
                            continue;
                        }

                        int length = jsonObject.SizeOfArray("entries");
                        int jsonArrIndex = 0;
                        while (jsonArrIndex < length)
                        {
                            if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                                break;
                            // Chilkat reads entries[i] at index I, which is set from jsonArrIndex.
                            jsonObject.I = jsonArrIndex;
                            //Get tag name to distingush file and folder
                            string strTag = jsonObject.StringOf("entries[i].\".tag\"");
                            //Commom to both files and folders
                            string strName = jsonObject.StringOf("entries[i].name");
                            //Different for files and Folder
                            string strClient_Modified = jsonObject.StringOf("entries[i].client_modified");
                            var rev = jsonObject.StringOf("entries[i].rev");

                            long fileSize = Convert.ToInt64(jsonObject.StringOf("entries[i].size"));
                            jsonArrIndex++;
                            if (strTag == "file")
                            {
                                //Downloading the files
                                if (DownLoadVersion(dropBoxConnection, dropBoxObject, destinationPath, strName, fileSize, strClient_Modified, strProjectGuid, strJobGuid, sessionId, strAuthAdmin, migrationFilter, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                                {
                                    cSessionInfo.lTotalBackupSize += lTotalBackupSize;
                                    cSessionInfo.lTotalSuccessFolderCount += 1;
                                    return false;
                                }
                            }
                            else
                            {
                                //Stroing all the  folders in the current folder in queue for folder recursion
                                CDropBoxObject cDropBoxSubFolderObject = new CDropBoxObject();
                                cDropBoxSubFolderObject.SetName(jsonObject.StringOf("entries[i].name"));
                                cDropBoxSubFolderObject.SetPath(dropBoxObject.GetPath() + "/" + jsonObject.StringOf("entries[i].name"));
                                cDropBoxSubFolderObject.SetWindowPath(dropBoxObject.GetWindowPath() + "\\" + jsonObject.StringOf("entries[i].name"));
                                cDropBoxSubFolderObject.SetCheckState(dropBoxObject.GetCheckState());
                                cDropBoxSubFolderObject.SetSize(0);
                                cDropBoxSubFolderObject.SetTypeString("Folder");
                                cDropBoxSubFolderObject.SetFolderType(dropBoxObject.GetFolderType());
                                cDropBoxSubFolderObject.SetUserID(dropBoxObject.GetUserID());
                                cDropBoxSubFolderObject.SetId(jsonObject.StringOf("entries[i].id"));
                                cSubFolderObjects.Add(cDropBoxSubFolderObject);
                            }
                        }
                    }

                    new CReadWriteCurrentProcessingDetails().RemoveFolderDetail(destinationPath, strProjectGuid, strJobGuid);
                    string strEndTime = DateTime.Now.ToString();

                    cSessionInfo.lTotalBackupSize += lTotalBackupSize;
                    cSessionInfo.lTotalSuccessFolderCount += 1;

                    //Writing backup report
                    if (strBackupLogWriteOrNot == "1")
                    {
                        if (m_FilesDetails.Count != 0)
                        {
                            new CReadWriteBackupLog().WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionId.ToString());
                            m_FilesDetails.Clear();
                        }
                    }

                    if (m_cancellationTokenSource.IsCancellationRequested)
                    {
                        cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Aborted By User", strEndTime);
                    }
                    else
                    {
                        lock (lockTaskStatus)
                            backupTaskStatus = m_taskStatus;

                        // Same rule as in EnumurateFullHierarchy: Completed only with no failed
                        // files and a Complete listing; Failed for any failed file or a
                        // PartiallyComplete listing.
                        if ((lSuccessFileCount == 0 && lFailedFileCount == 0 && backupTaskStatus == EnumTaskStatus.Complete) || (lSuccessFileCount != 0 && lFailedFileCount == 0 && backupTaskStatus == EnumTaskStatus.Complete))
                            cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Completed", strEndTime);

                        else if ((lSuccessFileCount != 0 && lFailedFileCount == 0 && backupTaskStatus == EnumTaskStatus.PartiallyComplete) || (lSuccessFileCount == 0 && lFailedFileCount == 0 && backupTaskStatus == EnumTaskStatus.PartiallyComplete) || lFailedFileCount != 0)
                            cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", strEndTime);
                    }
                    // true lets StartBackup continue with the next selected object.
                    return true;
                }
                else
                {
                    // Reached when AddProgressStatusAndCreateFolder returned false, including when
                    // the whole path already existed.
                    CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();
                    cReadWriteBackupSummary.WriteBackupSummary(new CFolderDetail
                    {
                        SourcePath = dropBoxObject.GetWindowPath(),
                        DestinationPath = destinationPath + "\\" + dropBoxObject.GetWindowPath(),
                        SuccessFileCount = "0",
                        FailFileCount = "0",
                        Status = "Failed",
                        ErrorDetails = null,
                        FolderId = destinationPath + "\\" + dropBoxObject.GetWindowPath(),
                        FolderProcessedEndTime = DateTime.Now.ToString(),
                        TotalSizeBackup = "0"
                    }, strProjectGuid, strJobGuid, sessionId.ToString());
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
        /// Function to Download one file or all verson of file
        /// </summary>
        /// <param name="dropBoxConnection"></param>
        /// <param name="dropBoxObject"></param>
        /// <param name="destinationPath"></param>
        /// <param name="name">File Name Name</param>
        /// <param name="fileSize">Size of the file to download</param>
        /// <param name="strLastModificationDate">Last modification date of the files</param>
        /// <param name="strProjecGuid">Project Guid</param>
        /// <param name="strJobGuid">Job Guid</param>
        /// <param name="sessionId">Session Id</param>
        /// <param name="strAuthAdmin">Authenticated Admin Name for team folder</param>
        /// <param name="migrationFilter">Filter obect for to check filter</param>
        /// <param name="strBackupLogWriteOrNot"> 1 = Backup log enable , 0 = disable</param>
        /// <param name="licenseValidator">Object to check purchase</param>
        private bool DownLoadVersion(CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, string destinationPath, string name, long fileSize, string strLastModificationDate, string strProjecGuid,
            string strJobGuid, int sessionId, string strAuthAdmin, IMigrationFilter migrationFilter, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            // Chooses between all revisions, the newest N revisions, or only the current file,
            // following the filter's version settings. Returns false only when a lower call
            // returned false, which stops the run. Exceptions, such as a date that DateTime.Parse
            // rejects, are logged and give true.
            try
            {
                if (migrationFilter.GetIncludeVersionCheck() == true)
                {
                    if (migrationFilter.GetAllVersionsCheck() == true)
                    {
                        if (DownloadAllVersion(dropBoxConnection, dropBoxObject, destinationPath, name, strProjecGuid, strJobGuid, sessionId, strAuthAdmin, migrationFilter, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                            return false;
                    }
                    else
                    {
                        // The recent-version count is stored as text in the filter and parsed
                        // here; a non-numeric value throws, and the file is skipped through the
                        // catch below.
                        int nNumberOfRecentVersion = Convert.ToInt32(migrationFilter.GetNumberOfRecentVersions());
                        if (DownLoadMostRecentVersions(dropBoxConnection, dropBoxObject, destinationPath, name, strProjecGuid, strJobGuid, sessionId, strAuthAdmin, migrationFilter, nNumberOfRecentVersion, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                            return false;
                    }
                }
                else
                {
                    // Only the base name is cleaned, and the extension is appended back unchanged.
                    // The raw name still goes to DownLoadFile for the Dropbox path, and the
                    // cleaned name for the local file. Example: a:b.txt splits into a:b and .txt,
                    // and ReplaceInvalidChar works on a:b alone.
                    string s = name, ext = Path.GetExtension(s);
                    s = s.Substring(0, s.Length - ext.Length);
                    new Validator().ReplaceInvalidChar(ref s, @"*:?<>|\/""");
                    s += ext;
                    // For the current file the date filter uses client_modified from the listing;
                    // the revision paths use server_modified instead.
                    if (CheckFilters(migrationFilter, DateTime.Parse(strLastModificationDate), Path.GetExtension(s), strProjecGuid, strJobGuid, sessionId) == true)
                    {
                        // An empty rev makes DownloadFileInChunks request the file by path, which
                        // gives the current revision.
                        if (DownLoadFile(name, dropBoxConnection, dropBoxObject, destinationPath, s, fileSize, strProjecGuid, strJobGuid, sessionId, strAuthAdmin, "", strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjecGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }

        /// <summary>
        /// Function to get all versions of file
        /// </summary>
        /// <param name="dropBoxConnection"></param>
        /// <param name="dropBoxObject"></param>
        /// <param name="destinationPath"></param>
        /// <param name="name"></param>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="sessionId"></param>
        /// <param name="strAuthAdmin"></param>
        /// <param name="migrationFilter"></param>
        /// <param name="strBackupLogWriteOrNot"></param>
        /// <param name="licenseValidator"></param>
        private bool DownloadAllVersion(CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, string destinationPath, string name, string strProjectGuid, string strJobGuid, int sessionId, string strAuthAdmin, IMigrationFilter migrationFilter, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            // Lists the file's revisions and downloads each one that passes the filters, named
            // with a version suffix. Returns false when the revision list cannot be obtained,
            // including after cancellation, or when DownLoadFile hits the license limit; the
            // caller then stops the run.
            try
            {
                Chilkat.JsonObject jsonListRevisionObj = null;

                // Get all version information of file or revision
                //Repeat for 3 times max if any inernet error ....
                int nGetFileRevisionRetryCount = 1;
                bool bGetFileRevisionRetry = false;
                int nGetFileRevisionRetryWaitTime = 5000;

                do
                {
                    if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                        break;

                    jsonListRevisionObj = GetFileVersion(dropBoxObject, dropBoxConnection, strAuthAdmin, name, strProjectGuid, strJobGuid, sessionId.ToString());

                    if (jsonListRevisionObj == null)
                    {
                        string strMsg;
                        //If network is not available then will not cointnue and put in the wait state of 5 sec 
                        //untill network is available.
                        if (NetworkInterface.GetIsNetworkAvailable() == false)
                        {
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                            CReadWriteJobStatus cReadWriteJobStatus = new CReadWriteJobStatus();
                            cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (NetworkInterface.GetIsNetworkAvailable() == false && !m_cancellationTokenSource.IsCancellationRequested)
                            {
                                Thread.Sleep(1000);
                            }
                            WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                            cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                        }
                        nGetFileRevisionRetryCount++;
                        bGetFileRevisionRetry = true;
                        Thread.Sleep(nGetFileRevisionRetryWaitTime);
                        nGetFileRevisionRetryWaitTime *= 2;
                        strMsg = string.Format(@"Error while getting Version of file {0}/{1} retry count {2}", destinationPath, name, nGetFileRevisionRetryCount);
                        WriteErrorLog(new Exception(strMsg), strProjectGuid, strJobGuid, sessionId.ToString());
                    }
                    else
                    {
                        bGetFileRevisionRetry = false;
                    }
                } while ((nGetFileRevisionRetryCount <= 3) && (bGetFileRevisionRetry != false));
                if (jsonListRevisionObj == null)
                {
                    WriteErrorLog(new Exception(@"Error OR Aborted by User  while getting Versions of file " + destinationPath + "/" + name), strProjectGuid, strJobGuid, sessionId.ToString());
                    return false;
                }
                // Versions are numbered from the entry count downward, so the first entry gets the
                // highest number. Example: 3 revisions of report.docx give report(Version
                // 3.0).docx, report(Version 2.0).docx and report(Version 1.0).docx, in that order.
                int FileCount = jsonListRevisionObj.SizeOfArray("entries");
                int index = 0;
                int revesionVersion = FileCount;
                while (index < FileCount)
                {
                    if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                        break;
                    string strFileName = jsonListRevisionObj.StringOf(string.Format("entries[{0}].name", index));
                    string strPath_Lower = jsonListRevisionObj.StringOf(string.Format("entries[{0}].path_lower", index));
                    string strServer_Modified = jsonListRevisionObj.StringOf(string.Format("entries[{0}].server_modified", index));
                    string strRev = jsonListRevisionObj.StringOf(string.Format("entries[{0}].rev", index));

                    long size = Convert.ToInt64(jsonListRevisionObj.StringOf(string.Format("entries[{0}].size", index)));

                    //Create Name like File_12.txt
                    string nameAndRev = name;
                    this.GetFileName(ref nameAndRev, revesionVersion, strProjectGuid, strJobGuid, sessionId);
                    revesionVersion--;
                    // Revision filtering uses server_modified and the extension of the versioned
                    // name, which keeps the original extension.
                    if (CheckFilters(migrationFilter, DateTime.Parse(strServer_Modified), Path.GetExtension(nameAndRev), strProjectGuid, strJobGuid, sessionId) == true)
                    {
                        if (DownLoadFile(name, dropBoxConnection, dropBoxObject, destinationPath, nameAndRev, size, strProjectGuid, strJobGuid, sessionId, strAuthAdmin, strRev, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                            return false;
                    }
                    index++;
                }

            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }

        /// <summary>
        /// To Get File name like  folder\File_12.txt so that can be saved with version name
        /// </summary>
        /// <param name="fileName">Input File name</param>
        /// <param name="version">Version number</param>
        /// <param name="strProjecGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="sessionId"></param>
        private void GetFileName(ref string fileName, int version, string strProjecGuid,
            string strJobGuid, int sessionId)
        {
            // Builds name(Version N.0).ext from the given name. Path.GetFileNameWithoutExtension
            // also drops any directory part, so only the file name remains. Example: data.csv with
            // version 2 becomes data(Version 2.0).csv, and notes with no extension becomes
            // notes(Version 2.0).
            try
            {
                Validator cValidator = new Validator();
                cValidator.Replace(ref fileName, "folder", @"*:?<>|""", "_");
                string strExtention = Path.GetExtension(fileName);
                string strVersionFileName = string.Format(@"{0}(Version {1}.0)", Path.GetFileNameWithoutExtension(fileName), version);
                strVersionFileName += strExtention;
                fileName = strVersionFileName;
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjecGuid, strJobGuid, sessionId.ToString());
            }
        }

        /// <summary>
        /// Function to check filters like date fiter and Extension filter
        /// </summary>
        /// <param name="filter">Filter information</param>
        /// <param name="FileDateTime">File metadata time</param>
        /// <param name="strFileExtension">File extension</param>
        /// <param name="strProjecGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        private bool CheckFilters(IMigrationFilter filter, DateTime FileDateTime, string strFileExtension, string strProjecGuid, string strJobGuid, int sessionId)
        {
            // Returns true when the file should be backed up. The date check runs first, with
            // inclusive bounds. If the type filter is on, a non-empty include list decides alone,
            // and the exclude list is used only when the include list is empty. Any exception is
            // logged and the file is included.
            try
            {
                string whiteListString = filter.GetIncludeFileType();
                string blackListString = filter.GetExcludeFileType();

                //Check Date Filter
                if (filter.GetDateModificationCheck() == true)
                {
                    if (FileDateTime < filter.GetStartDate() || FileDateTime > filter.GetEndDate())
                        return false;
                }
                //Check file extention filter
                if (filter.GetFileTypeCheck() == true)
                {
                    // List entries are compared through Path.GetExtension, ignoring case, so *.pdf
                    // and .PDF both match .pdf. An entry without a dot, such as pdf, yields an
                    // empty extension and matches only files that have no extension.
                    if (whiteListString != "")
                    {
                        string[] whitelist = whiteListString.Split(',');
                        foreach (string ext in whitelist)
                        {
                            if (Path.GetExtension(ext).ToLower() == strFileExtension.ToLower())
                                return true;
                        }
                        return false;
                    }
                    else
                    {
                        // An empty exclude list splits into one empty entry whose extension is
                        // empty, so with the type filter on, a file with no extension is excluded.
                        string[] blacklist = blackListString.Split(',');
                        foreach (string ext in blacklist)
                        {
                            if (Path.GetExtension(ext).ToLower() == strFileExtension.ToLower())
                                return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjecGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }

        /// <summary>
        /// Function to Download most recent versions of the file 
        /// </summary>
        /// <param name="dropBoxConnection"></param>
        /// <param name="dropBoxObject"></param>
        /// <param name="destinationPath"></param>
        /// <param name="name"></param>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="sessionId"></param>
        /// <param name="strAuthAdmin"></param>
        /// <param name="migrationFilter"></param>
        /// <param name="numberOfRecentVersions"></param>
        /// <param name="strBackupLogWriteOrNot"></param>
        /// <param name="licenseValidator"></param>
        private bool DownLoadMostRecentVersions(CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, string destinationPath, string name, string strProjectGuid, string strJobGuid, int sessionId, string strAuthAdmin, IMigrationFilter migrationFilter, int numberOfRecentVersions, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            // Uses the same revision listing and retry rules as DownloadAllVersion, but stops
            // after numberOfRecentVersions entries; entries rejected by the filters still use up
            // the count. Example: 5 revisions and a count of 2 download only Version 5.0 and
            // Version 4.0; a count of 0 downloads nothing.
            try
            {
                // Get all version informations
                Chilkat.JsonObject jsonListRevisionObj = null;

                // Repeat for 3 times max if any inernet error ....
                int nGetFileRevisionRetryCount = 1;
                bool bGetFileRevisionRetry = false;
                int nGetFileRevisionRetryWaitTime = 5000;

                do
                {
                    if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                        break;

                    jsonListRevisionObj = GetFileVersion(dropBoxObject, dropBoxConnection, strAuthAdmin, name, strProjectGuid, strJobGuid, sessionId.ToString());

                    if (jsonListRevisionObj == null)
                    {
                        //If network is not available then will not  continue and put in the wait state of 5 sec 
                        //untill network is available.
                        if (NetworkInterface.GetIsNetworkAvailable() == false)
                        {
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());

                            CReadWriteJobStatus cReadWriteJobStatus = new CReadWriteJobStatus();
                            cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (NetworkInterface.GetIsNetworkAvailable() == false && !m_cancellationTokenSource.IsCancellationRequested)
                            {
                                Thread.Sleep(1000);
                            }
                            WriteErrorLog(new Exception("Internet Avialble"), strProjectGuid, strJobGuid, sessionId.ToString());

                            cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                        }
                        nGetFileRevisionRetryCount++;
                        bGetFileRevisionRetry = true;
                        Thread.Sleep(nGetFileRevisionRetryWaitTime);
                        nGetFileRevisionRetryWaitTime *= 2;
                        string strMsg = string.Format(@"Error while getting Version of file {0}/{1} retry count {2}", destinationPath, name, nGetFileRevisionRetryCount);
                        WriteErrorLog(new Exception(strMsg), strProjectGuid, strJobGuid, sessionId.ToString());
                    }
                    else
                    {
                        bGetFileRevisionRetry = false;
                    }
                } while ((nGetFileRevisionRetryCount <= 3) && (bGetFileRevisionRetry != false));

                if (jsonListRevisionObj == null)
                {
                    WriteErrorLog(new Exception(@"Error OR Aborted by User  while getting Versions of file " + destinationPath + "/" + name), strProjectGuid, strJobGuid, sessionId.ToString());
                    return false;
                }
                int strFileVersionCount = jsonListRevisionObj.SizeOfArray("entries");
                int index = 0;
                int revesionVersion = strFileVersionCount;
                while (index < strFileVersionCount)
                {
                    if (CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) == false)
                        break;
                    string strFileName = jsonListRevisionObj.StringOf(string.Format(@"entries[{0}].name", index));
                    string strPath_Lower = jsonListRevisionObj.StringOf(string.Format(@"entries[{0}].path_lower", index));
                    string strServer_Modified = jsonListRevisionObj.StringOf(string.Format(@"entries[{0}].server_modified", index));
                    string strRev = jsonListRevisionObj.StringOf(string.Format(@"entries[{0}].rev", index));

                    long size = Convert.ToInt64(jsonListRevisionObj.StringOf(string.Format(@"entries[{0}].size", index)));
                    string nameAndRev = name;
                    this.GetFileName(ref nameAndRev, revesionVersion, strProjectGuid, strJobGuid, sessionId);
                    // Stops once the requested number of versions has been visited.
                    if ((numberOfRecentVersions == 0) || revesionVersion == 0)
                        break;

                    if (CheckFilters(migrationFilter, DateTime.Parse(strServer_Modified), Path.GetExtension(nameAndRev), strProjectGuid, strJobGuid, sessionId) == true)
                    {
                        if (DownLoadFile(name, dropBoxConnection, dropBoxObject, destinationPath, nameAndRev, size, strProjectGuid, strJobGuid, sessionId, strAuthAdmin, strRev, strBackupLogWriteOrNot, licenseValidator, cSessionInfo) == false)
                            return false;
                    }
                    revesionVersion--;
                    numberOfRecentVersions--;
                    index++;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }


        /// <summary>
        /// Function to Download Files
        /// </summary>
        /// <param name="actualFileName"></param>
        /// <param name="dropBoxConnection"></param>
        /// <param name="dropBoxObject"></param>
        /// <param name="destinationPath"></param>
        /// <param name="fileName">File name to Download</param>
        /// <param name="fileSize">Size of the file to download</param>
        /// <param name="strProjectGuid">Project Guid</param>
        /// <param name="strJobGuid">Job Guid</param>
        /// <param name="sessionId"></param>
        /// <param name="strAuthAdmin">Authenticated Admin Name for team folder</param>
        /// <param name="rev">Version Name</param>
        /// <param name="strBackupLogWriteOrNot">1 = Backup enable, 0 = disable</param>
        /// <param name="licenseValidator">Object to check licence</param>
        private bool DownLoadFile(string actualFileName, CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, string destinationPath, string fileName, long fileSize, string strProjecGuid,
            string strJobGuid, int sessionId, string strAuthAdmin, string rev, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            // Downloads one file or revision into destinationPath with up to ten FinalFileDownload
            // attempts, and records progress, backup-log and summary results. Returns false only
            // when the license storage check fails, which ends the run. Every other outcome,
            // including a failed download, is recorded and returns true.
            try
            {
                // Storage is checked against the listed size before any transfer, and charged with
                // AddStorage only after a successful, uncancelled download; empty files are never
                // charged.
                if (licenseValidator.CheckStorageLeft(fileSize) == true)
                {
                    new CReadWriteProgressStatus().WriteOrUpdateJobStatus("Processing File from " + dropBoxObject.GetWindowPath() + "\\" + fileName + " to " + destinationPath, strProjecGuid, strJobGuid);

                    destinationPath = destinationPath.Trim();
                    string filePath = Path.Combine(destinationPath, fileName);

                    // The first four characters of filePath are read only when destinationPath is
                    // at least 260 characters long, so short paths never reach Substring. A path
                    // already prefixed by AddProgressStatusAndCreateFolder is left alone. Example:
                    // \\server\share\... becomes \\?\UNC\server\share\..., and D:\... becomes
                    // \\?\D:\....
                    if ((destinationPath.Length >= 260) && (filePath.Substring(0, 4) != @"\\?\"))
                    {

                        if (filePath.Substring(0, 2) == @"\\")  //if network path
                        {
                            if (!filePath.Contains(@"\\?\UNC\"))
                            {
                                string pathWithoutHeader = filePath.Substring(2);
                                pathWithoutHeader = @"\\?\UNC\" + pathWithoutHeader;
                                filePath = pathWithoutHeader;
                            }
                        }
                        else
                        {
                            filePath = @"\\?\" + filePath;
                        }
                    }
                    // The progress record uses the prefixed path, and it is removed by that same
                    // path once the file is finished.
                    new CReadWriteCurrentProcessingDetails().AddFileDetail(new CurrentProcessedFileDetail
                    {
                        FilePath = filePath,
                        FileName = Path.GetFileName(filePath),
                        FileSize = fileSize.ToString(),
                        ProcessedSizeRead = "0",
                        ProcessedSizeWrite = "0",
                    }, strProjecGuid, strJobGuid);
                    CFileDetail cFileDetail = new CFileDetail();
                    cFileDetail.SourceFileName = dropBoxObject.GetWindowPath() + "\\" + fileName;
                    cFileDetail.DestinationFileName = filePath;
                    cFileDetail.Status = "Processing";
                    cFileDetail.ErrorDetail = "";
                    // FileId and the dictionary key use the unprefixed path, so
                    // UpdateFileDetailAndFolderDetail, which builds the same key, overwrites this
                    // Processing entry with the outcome. Dictionary.Add throws if the key is
                    // already present; the catch below then logs the error and returns true
                    // without downloading.
                    cFileDetail.FileId = Path.Combine(destinationPath, fileName);
                    CReadWriteBackupLog cReadWriteBackupLog = new CReadWriteBackupLog();
                    if (strBackupLogWriteOrNot == "1")
                        m_FilesDetails.Add(Path.Combine(destinationPath, fileName), cFileDetail);
                    //Handle the case if file has 0 size
                    if (fileSize == 0)
                    {
                        // A zero-byte file needs no request: an empty file is created and counted
                        // as a success.
                        System.IO.File.Create(filePath).Close();
                        UpdateFileDetailAndFolderDetail(dropBoxObject, fileName, destinationPath, "Success", "1", "0", strProjecGuid, strJobGuid, sessionId, null, strBackupLogWriteOrNot);
                        cSessionInfo.lTotalSuccessFileCount += 1;
                        lSuccessFileCount++;

                        new CReadWriteCurrentProcessingDetails().RemoveFileDetail(filePath, strProjecGuid, strJobGuid);
                        new CReadWriteCurrentProcessingDetails().UpdateFolderDetail(new CurrentProcessedFolderDetail
                        {
                            FolderPath = destinationPath,
                            TotalFileCount = "1",
                            ProcessedFileCount = "1"
                        }, strProjecGuid, strJobGuid);
                        return true;
                    }
                    string strErrMsg = string.Empty;
                    bool bDownloadStatus = false;
                    int retryCount = 0;
                    bool isAvailableStorageErrorCount = false;
                    string strErrorCode = "";
                    // Each attempt runs FinalFileDownload, which retries on its own, so a file can
                    // be requested more than ten times. A 409 (revision no longer available) stops
                    // retrying at once.
                    const int TotalRetryCount = 10;
                    for (int i = 0; i < TotalRetryCount; ++i)
                    {
                        new CReadWriteCurrentProcessingDetails().UpdateFileDetail(filePath, "0", "0", strProjecGuid, strJobGuid, true);
                        // A cancellation breaks out with retryCount below 10, so the else branch
                        // below runs and records Aborted by User.
                        if (CheckCancellationAndPauseStatus(destinationPath, strProjecGuid, strJobGuid, sessionId) == false)
                            break;
                        bDownloadStatus = FinalFileDownload(fileSize, actualFileName, dropBoxConnection,
                            dropBoxObject, strAuthAdmin, fileName, rev, filePath, ref strErrorCode, ref strErrMsg, strProjecGuid, strJobGuid, sessionId);
                        //if download succeed...
                        if (true == bDownloadStatus)
                        {
                            break;
                        }
                        //for version not avialble error...break the code...
                        else if ("409" == strErrorCode)
                        {
                            isAvailableStorageErrorCount = true;
                            break;
                        }
                        if (false == bDownloadStatus)
                        {
                            WriteErrorLog(new Exception(string.Format("Failed to Download file {0} in FinalFileDownload() with retry Count {1}", destinationPath, i + 1)), strProjecGuid, strJobGuid, sessionId.ToString());
                            retryCount++;
                        }
                    }
                    // A failure is recorded only after all ten attempts failed or after a 409.
                    // Outside cancellation it adds to cSessionInfo.lTotalFileCount and to the
                    // folder's lFailedFileCount, which later marks the folder Failed.
                    if ((10 <= retryCount) || isAvailableStorageErrorCount)
                    {
                        new CReadWriteCurrentProcessingDetails().RemoveFileDetail(filePath, strProjecGuid, strJobGuid);
                        new CReadWriteCurrentProcessingDetails().UpdateFolderDetail(new CurrentProcessedFolderDetail
                        {
                            FolderPath = destinationPath,
                            TotalFileCount = "1",
                            ProcessedFileCount = "1"
                        }, strProjecGuid, strJobGuid);
                        if (m_cancellationTokenSource.IsCancellationRequested == false)
                        {
                            cSessionInfo.lTotalFileCount += 1;
                            lFailedFileCount++;
                            UpdateFileDetailAndFolderDetail(dropBoxObject, fileName, destinationPath, "Failed", "0", "1", strProjecGuid, strJobGuid, sessionId, strErrMsg, strBackupLogWriteOrNot);
                        }
                        else
                        {
                            UpdateFileDetailAndFolderDetail(dropBoxObject, fileName, destinationPath, "Aborted by User", "0", "0", strProjecGuid, strJobGuid, sessionId, null, strBackupLogWriteOrNot);
                        }
                    }
                    else
                    {
                        new CReadWriteCurrentProcessingDetails().RemoveFileDetail(filePath, strProjecGuid, strJobGuid);
                        new CReadWriteCurrentProcessingDetails().UpdateFolderDetail(new CurrentProcessedFolderDetail
                        {
                            FolderPath = destinationPath,
                            TotalFileCount = "1",
                            ProcessedFileCount = "1"
                        }, strProjecGuid, strJobGuid);
                        // A success adds the size to the folder's byte total before
                        // UpdateFileDetailAndFolderDetail runs, so the summary written there
                        // already includes this file.
                        if (m_cancellationTokenSource.IsCancellationRequested == false)
                        {
                            // Storage left finction and Block Storage  Calculation
                            lTotalBackupSize += fileSize;
                            cSessionInfo.lTotalSuccessFileCount += 1;
                            lSuccessFileCount++;
                            UpdateFileDetailAndFolderDetail(dropBoxObject, fileName, destinationPath, "Success", "1", "0", strProjecGuid, strJobGuid, sessionId, null, strBackupLogWriteOrNot);
                            licenseValidator.AddStorage(fileSize);
                        }
                        else
                        {
                            UpdateFileDetailAndFolderDetail(dropBoxObject, fileName, destinationPath, "Aborted by User", "0", "0", strProjecGuid, strJobGuid, sessionId, null, strBackupLogWriteOrNot);
                        }
                    }
                }
                else
                {
                    // m_strErrMsg is set, the folder is marked License Limit Exceeded, and the
                    // false result travels up through DownLoadVersion and the enumerate method,
                    // which stops StartBackup's loop.
                    m_strErrMsg = "License Limit Exceeded";
                    CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();
                    cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjecGuid, strJobGuid, sessionId.ToString(), "License Limit Exceeded", DateTime.Now.ToString());
                    WriteErrorLog(new Exception("License Limit Exceeded"), strProjecGuid, strJobGuid, sessionId.ToString());
                    return false;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjecGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }

        /// <summary>
        /// Function to Download final files
        /// </summary>
        /// <param name="fileSize"></param>
        /// <param name="actualFileName"></param>
        /// <param name="dropBoxConnection"></param>
        /// <param name="dropBoxObject"></param>
        /// <param name="fileName"></param>
        /// <param name="destinationPath"></param>
        /// <param name="strAuthAdmin"></param>
        /// <param name="rev"></param>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="sessionId"></param>
        private bool FinalFileDownload(long fileSize, string actualFileName, CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, string strAuthAdmin,
            string fileName, string rev, string destinationPath, ref string strResponseStatusCode, ref string strErrMsg, string strProjectGuid, string strJobGuid, int sessionId)
        {
            // Writes one file or revision to destinationPath, which here is the full local file
            // path. Files under 50 MB are fetched in one ranged request, and larger ones in 50 MB
            // ranges appended in order. Returns false on a 409, on exhausted retries, or on
            // cancellation before the end, and deletes the partial file in the last two cases.
            // strResponseStatusCode and strErrMsg carry the last failure back to DownLoadFile.
            try
            {
                // 50 MB is 52,428,800 bytes. The end offset is exclusive, and DownloadFileInChunks
                // turns it into an inclusive Range header.
                long lChunkSize = 1024 * 1024 * 50; // 50MB
                long lStartByte = 0;
                long lEndByte = lChunkSize;
                int retryCount = 0;
                bool bRetry = false;
                int waitTime = 5000;

                // A file of exactly 50 MB takes the chunked branch, where the first range already
                // reaches the end.
                if (fileSize < lChunkSize)
                {
                    // FileMode.Append opens at the end of any existing file. The position is saved
                    // and restored before each attempt, so a retry writes at the same place.
                    using (FileStream fileStream = new FileStream(destinationPath, FileMode.Append))
                    {
                        long curFileSize = fileStream.Position;
                        do
                        {
                            if (CheckCancellationAndPauseStatus(Path.GetDirectoryName(destinationPath), strProjectGuid, strJobGuid, sessionId) == false)
                                break;
                            fileStream.Position = curFileSize;
                            // leaveOpen is true, so disposing the writer after each attempt keeps
                            // the FileStream usable for the next one.
                            using (BinaryWriter binaryWriter = new BinaryWriter(fileStream, Encoding.UTF8, true))
                            {

                                // One request covers the whole file: bytes 0 to fileSize-1.
                                byte[] strread = DownloadFileInChunks(actualFileName, dropBoxConnection, dropBoxObject,
                                    strAuthAdmin, fileName, rev, destinationPath, ref strResponseStatusCode, ref strErrMsg, strProjectGuid, strJobGuid, sessionId, lStartByte, fileSize);

                                // 409 means the revision is gone and no retry can help, so false
                                // is returned at once.
                                if (strResponseStatusCode == "409")  //File version is no longer available
                                {
                                    WriteErrorLog(new Exception("Because of your DropBox Account Retention Policy your file " + destinationPath + " version is no longer Avilable" + @"And Error is " + strErrMsg), strProjectGuid, strJobGuid, sessionId.ToString());

                                    return false;
                                }
                                else if ((strResponseStatusCode == "429") && (strread == null))
                                {
                                    // Throttled: wait 15 s, and then the usual retry wait below is
                                    // added on top.
                                    string strMsg = @"Error While Getting bytes of File " + destinationPath + @"  by "" To Many Requests"" And Status Code " + strResponseStatusCode + string.Format(@" And Error is {0} And Retry Count {1}", strErrMsg, retryCount);
                                    WriteErrorLog(new Exception(strMsg), strProjectGuid, strJobGuid, sessionId.ToString());
                                    Thread.Sleep(15000);
                                }

                                else if (strread == null)
                                {
                                    WriteErrorLog(new Exception("Error While Downloading file " + destinationPath + " And Error is " + strErrMsg + " Retry Count " + retryCount.ToString()), strProjectGuid, strJobGuid, sessionId.ToString());
                                    // While the network is down the thread waits here, with the
                                    // job state set to NoInternet, before the retry wait.
                                    if (NetworkInterface.GetIsNetworkAvailable() == false)
                                    {
                                        WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());

                                        CReadWriteJobStatus cReadWriteJobStatus = new CReadWriteJobStatus();
                                        cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                                        while (NetworkInterface.GetIsNetworkAvailable() == false && !m_cancellationTokenSource.IsCancellationRequested)
                                        {
                                            Thread.Sleep(1000);
                                        }
                                        WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                                        cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                                    }
                                }
                                else
                                {
                                    binaryWriter.Write(strread);
                                    binaryWriter.Flush();
                                    break;
                                }
                                // Up to four attempts: retryCount goes from 0 to 4 with waits of
                                // 5, 10, 20 and 40 s, and the loop ends once it passes 3.
                                retryCount++;
                                bRetry = true;
                                Thread.Sleep(waitTime);
                                waitTime *= 2;
                            }
                        }
                        while ((retryCount <= 3) && (bRetry != false));
                    }
                    // retryCount stays below 4 only if an attempt succeeded before the fourth
                    // failure; with cancellation the result is false as well.
                    if ((retryCount < 4) && m_cancellationTokenSource.IsCancellationRequested == false)
                    {
                        return true;
                    }
                    //If error while downloading.
                    strErrMsg = @"Error While  downloading file " + destinationPath + "All Retries....";

                    WriteErrorLog(new Exception(strErrMsg), strProjectGuid, strJobGuid, sessionId.ToString());

                    if (File.Exists(destinationPath))
                        File.Delete(destinationPath);
                    return false;
                }
                // Chunked download. Example for 120 MB: ranges [0, 50 MB) and [50 MB, 100 MB),
                // then lEndByte grows by the 20 MB that remain to 120 MB, and the loop stops when
                // lEndByte equals fileSize.
                using (FileStream fileStream = new FileStream(destinationPath, FileMode.Append))
                {
                    do
                    {
                        // The position before each chunk is kept, so a retried chunk is written at
                        // the same offset.
                        long curFileSize = fileStream.Position;
                        if (CheckCancellationAndPauseStatus(Path.GetDirectoryName(destinationPath), strProjectGuid, strJobGuid, sessionId) == false)
                            break;
                        do
                        {

                            fileStream.Position = curFileSize;
                            using (BinaryWriter binaryWriter = new BinaryWriter(fileStream, Encoding.UTF8, true))
                            {
                                byte[] strread = DownloadFileInChunks(actualFileName, dropBoxConnection, dropBoxObject,
                                    strAuthAdmin, fileName, rev, destinationPath, ref strResponseStatusCode, ref strErrMsg, strProjectGuid, strJobGuid, sessionId, lStartByte, lEndByte);

                                if (strResponseStatusCode == "409")  //File version is no longer available
                                {
                                    WriteErrorLog(new Exception("Because of your DropBox Account Retention Policy your file " + destinationPath + " version is no longer Avilable" + @"And Error is " + strErrMsg), strProjectGuid, strJobGuid, sessionId.ToString());

                                    return false;
                                }
                                else if ((strResponseStatusCode == "429") && (strread == null))
                                {
                                    string strMsg = @"Error While Getting bytes of File " + destinationPath + @"  by "" To Many Requests"" And Status Code " + strResponseStatusCode + string.Format(@" And Error is {0} And Retry Count {1}", strErrMsg, retryCount);
                                    WriteErrorLog(new Exception(strMsg), strProjectGuid, strJobGuid, sessionId.ToString());
                                    Thread.Sleep(15000);
                                }

                                else if (strread == null)
                                {
                                    WriteErrorLog(new Exception("Error While Downloading file " + destinationPath + " And Error is " + strErrMsg + " Retry Count " + retryCount.ToString()), strProjectGuid, strJobGuid, sessionId.ToString());
                                    if (NetworkInterface.GetIsNetworkAvailable() == false)
                                    {
                                        WriteErrorLog(new Exception(" No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                                        CReadWriteJobStatus cReadWriteJobStatus = new CReadWriteJobStatus();
                                        cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                                        while (NetworkInterface.GetIsNetworkAvailable() == false && !m_cancellationTokenSource.IsCancellationRequested)
                                        {
                                            Thread.Sleep(1000);
                                        }
                                        WriteErrorLog(new Exception("Internet Avialble"), strProjectGuid, strJobGuid, sessionId.ToString());
                                        cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                                    }
                                }
                                else
                                {
                                    binaryWriter.Write(strread);
                                    binaryWriter.Flush();

                                    CReadWriteCurrentProcessingDetails cReadWriteCurrentProcessingDetails = new CReadWriteCurrentProcessingDetails();
                                    cReadWriteCurrentProcessingDetails.UpdateFileDetail(destinationPath, (lEndByte - lStartByte + 1).ToString(), (lEndByte - lStartByte + 1).ToString(), strProjectGuid, strJobGuid, false);
                                    break;
                                }
                                // retryCount is not reset between chunks, so the limit of four
                                // failures applies to the whole file rather than to each chunk.
                                retryCount++;
                                bRetry = true;
                                Thread.Sleep(waitTime);
                                waitTime *= 2;
                            }
                        }
                        while ((retryCount < 4) && (bRetry != false));
                        // Out of retries or cancelled: chunking stops, and the check after the
                        // loop decides whether the partial file is deleted.
                        if ((retryCount >= 4) || (m_cancellationTokenSource.IsCancellationRequested))
                        {
                            strErrMsg = @"Error While  downloading file " + destinationPath + "All Retries....";
                            WriteErrorLog(new Exception(strErrMsg), strProjectGuid, strJobGuid, sessionId.ToString());
                            break;
                        }
                        else if (lEndByte == fileSize)
                        {
                            break;
                        }
                        // Move to the next range, shortening the last one to the bytes that
                        // remain.
                        lStartByte = lEndByte;
                        if ((fileSize - lEndByte) < lChunkSize)
                        {
                            lEndByte += (fileSize - lEndByte);
                        }
                        else
                        {
                            lEndByte += lChunkSize;
                        }
                    }
                    while (lEndByte <= fileSize);
                }
                // A cancellation after the final chunk was written is not treated as a failure,
                // because lEndByte already equals fileSize.
                if ((m_cancellationTokenSource.IsCancellationRequested && lEndByte != fileSize) || retryCount >= 4)
                {
                    if (File.Exists(destinationPath))
                        File.Delete(destinationPath);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception removes the partly written file and puts the message chain into
                // strErrMsg for DownLoadFile's failure record.
                if (File.Exists(destinationPath))
                    File.Delete(destinationPath);
                strErrMsg = ex.Message;
                Exception innerException = ex;
                while (innerException.InnerException != null)
                {
                    strErrMsg += "  " + innerException.InnerException.Message;
                    innerException = innerException.InnerException;
                }
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }


            return true;
        }

        /// <summary>
        /// For Finall Backup file updation
        /// </summary>
        /// <param name="folderObject"></param>
        /// <param name="fileName"></param>
        /// <param name="destinationPath"></param>
        /// <param name="fileStatus"></param>
        /// <param name="successFileCount">Success File Count</param>
        /// <param name="failFileCount"></param>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="sessionID"></param>
        /// <param name="strBackupLogWriteOrNot"></param>
        /// <param name="errorDetail"></param>
        private void UpdateFileDetailAndFolderDetail(CDropBoxObject folderObject, string fileName, string destinationPath, string fileStatus, string successFileCount, string failFileCount, string strProjectGuid, string strJobGuid, int sessionID, string errorDetail, string strBackupLogWriteOrNot)
        {
            // Records one file's outcome in the backup-log dictionary and adds its counts to the
            // folder's summary record. DownLoadFile passes successFileCount and failFileCount as
            // "1" or "0" for each file.
            try
            {
                CReadWriteBackupLog cReadWriteBackupLog = new CReadWriteBackupLog();
                CFileDetail cFileDetail = new CFileDetail();
                cFileDetail.SourceFileName = folderObject.GetWindowPath() + "\\" + fileName;
                cFileDetail.DestinationFileName = Path.Combine(destinationPath, fileName);
                cFileDetail.Status = fileStatus;
                cFileDetail.ErrorDetail = errorDetail;
                cFileDetail.FileId = Path.Combine(destinationPath, fileName);
                if (strBackupLogWriteOrNot == "1")
                {
                    // The indexer replaces the Processing entry that DownLoadFile added under the
                    // same key. Flushing at exactly 5000 entries keeps the dictionary bounded, and
                    // the flush at the end of the folder writes whatever is left.
                    m_FilesDetails[Path.Combine(destinationPath, fileName)] = cFileDetail;
                    if (m_FilesDetails.Count == 5000)
                    {
                        cReadWriteBackupLog.WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionID.ToString());
                        m_FilesDetails.Clear();
                    }
                }
                CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();
                CErrorDetail cErrorDetail = new CErrorDetail();
                // An error entry is attached only for outcomes that carry a message; success and
                // abort pass null.
                if (errorDetail != null)
                {
                    cErrorDetail.FileName = Path.GetFileName(cFileDetail.SourceFileName);
                    cErrorDetail.ErrorInfo = cFileDetail.ErrorDetail;
                }
                else
                {
                    cErrorDetail = null;
                }
                // The folder's running byte total is passed with each update, so the summary
                // receives the total so far.
                cReadWriteBackupSummary.UpdateFolderDetail(successFileCount, failFileCount, cErrorDetail, destinationPath, strProjectGuid, strJobGuid, sessionID.ToString(), lTotalBackupSize.ToString());
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionID.ToString());
            }
        }

        /// <summary>
        /// To Download files in Chunks
        /// </summary>
        /// <param name="actualFileName"></param>
        /// <param name="dropBoxConnection"></param>
        /// <param name="dropBoxObject"></param>
        /// <param name="strAuthAdmin"></param>
        /// <param name="fileName"></param>
        /// <param name="rev"></param>
        /// <param name="destinationPath"></param>
        /// <param name="strResponseStatusCode"></param>
        /// <param name="strErrMsg"></param>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="sessionId"></param>
        /// <param name="startOffset"></param>
        /// <param name="endOfset"></param>
        /// <returns></returns>
        private byte[] DownloadFileInChunks(string actualFileName, CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, string strAuthAdmin,
            string fileName, string rev, string destinationPath, ref string strResponseStatusCode, ref string strErrMsg, string strProjectGuid, string strJobGuid, int sessionId, long startOffset, long endOfset)
        {
            // Sends one ranged POST to /2/files/download on content.dropboxapi.com and returns the
            // bytes, or null on failure; endOfset is exclusive. strResponseStatusCode is written
            // only on the LastMethodSuccess branch and otherwise keeps the caller's value.
            Chilkat.JsonObject json = null;

            try
            {
                Chilkat.Rest restConn = new Chilkat.Rest();

                //  Connect using TLS.
                //  The 443 is the SSL/TLS port. 
                if (restConn.Connect("content.dropboxapi.com", 443, true, true) != true)
                {
                    strErrMsg = "Error While making connection with dropbBox for file " + destinationPath;
                    return null;
                }
                //  Provide a valid access token.
                //Add header : auhtorization Bearer <Valid token>

                string strAuthToken = dropBoxConnection.GetAccessToken();
                if (strAuthToken == null)
                {
                    strErrMsg = string.Format(@"Error while getting token for chunk from {0} to {1} of file {2} ", startOffset, endOfset, (dropBoxObject.GetPath() + "/" + actualFileName));
                    return null;
                }
                restConn.AddHeader("Authorization", "Bearer " + strAuthToken);

                //Creating  json object for header
                json = new Chilkat.JsonObject();
                // Enterprise admin Content api can be accessed using select Admin..
                if (dropBoxObject.GetFolderType() == "TeamFolder")
                {
                    if (strAuthAdmin == "" && (dropBoxConnection.GetAuthenticatedAdmin(ref strErrMsg, ref strAuthAdmin) != true))
                    {
                        WriteErrorLog(new Exception("Error while creating Authentication Admin for file " + dropBoxObject.GetPath() + "/" + actualFileName + @"And  Error is " + strErrMsg), strProjectGuid, strJobGuid, sessionId.ToString());
                        return null;
                    }
                    restConn.AddHeader("Dropbox-Api-Select-Admin", strAuthAdmin);
                    // Team-folder revisions are addressed by a path of the form rev:<rev>; for the
                    // current file the full path is used.
                    if (rev != "")
                    {
                        json.AppendString("path", "rev:" + rev);
                    }
                    else
                    {
                        json.AppendString("path", (dropBoxObject.GetPath() + "/" + actualFileName));
                    }
                }
                else
                {
                    // personal admin can content api access like below ...
                    restConn.AddHeader("Dropbox-Api-Select-User", dropBoxObject.GetUserID());
                    // Member folders send the path, plus a separate rev field when a revision is
                    // wanted.
                    json.AppendString("path", (dropBoxObject.GetPath() + "/" + actualFileName));
                    if (rev != "")
                    {
                        json.AppendString("rev", rev);
                    }
                }
                // A Range header is inclusive at both ends, so the exclusive end is reduced by
                // one. Example: offsets 0 and 52,428,800 give bytes=0-52428799.
                string rangeHeader = "bytes=" + startOffset.ToString() + "-" + (endOfset - 1).ToString();
                restConn.AddHeader("Range", rangeHeader);
                // The download arguments go in the Dropbox-API-Arg header as JSON, because the
                // request has no body.
                restConn.AddHeader("Dropbox-API-Arg", json.Emit());

                //  The HTTP method of the request is always POST to 
                //  the URL: https://content.dropboxapi.com/2/files/download
                Chilkat.BinData binData = new Chilkat.BinData();

                restConn.EnableEvents = true;
                restConn.HeartbeatMs = 200;

                bool success = restConn.FullRequestNoBodyBd("POST", "/2/files/download", binData);

                // A failed request returns null, and when the network is down the message becomes
                // No Internet so the caller's log shows the cause.
                if (!success)
                {
                    if (NetworkInterface.GetIsNetworkAvailable() == false)
                    {
                        strErrMsg = "No Internet";
                    }
                    return null;
                }

                if (restConn.LastMethodSuccess != true)
                {
                    strResponseStatusCode = restConn.ResponseStatusCode.ToString();
                    strErrMsg = restConn.LastErrorText;
                    return null;
                }

                if (success == true)
                {
                    return binData.GetBinary();
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return null;
        }

        /// <summary>
        /// Function to check Cancellation Pause Status
        /// If cancel or pause status found the implement the cancel or pause operation
        /// </summary>
        /// <returns></returns>
        private bool CheckCancellationAndPauseStatus(string strDestinationPath, string strProjectGuid, string strJobGuid, int sessionId)
        {
            // Returns false only when cancellation was already requested on entry. While paused it
            // blocks the calling thread, polling every 2 s, and marks the folder summary and the
            // session as Paused, then as Processing and Running on resume. If cancellation arrives
            // during the pause it returns true, and the next call reports the cancellation.
            try
            {
                if (m_cancellationTokenSource.IsCancellationRequested == true)
                {
                    m_strErrMsg = "Aborted By User";
                    return false;
                }
                if (m_bIsPaused == true)
                {
                    CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();
                    cReadWriteBackupSummary.UpdateFolderStatus(strDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Paused", "");
                    CReadWriteJobHistory cReadWriteJobHistory = new CReadWriteJobHistory();
                    cReadWriteJobHistory.UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Paused");
                    while (m_bIsPaused == true && m_cancellationTokenSource.IsCancellationRequested == false)
                    {
                        Thread.Sleep(2000);
                    }
                    if (m_cancellationTokenSource.IsCancellationRequested == false)
                    {
                        cReadWriteJobHistory.UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Running");
                        cReadWriteBackupSummary.UpdateFolderStatus(strDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Processing", "");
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
        /// Function to write error log
        /// </summary>
        /// <param name="file"></param>
        /// <param name="member"></param>
        /// <param name="line"></param>
        private void WriteErrorLog(Exception exception, string strProjectGuid, string strJobGuid, string strSessionId, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            // Builds one message from the exception, its inner messages appended without a
            // separator, and the outer stack trace. The Caller attributes fill in file, member and
            // line from the call site, so each entry points to the code that logged it.
            try
            {
                string strMsg = exception.Message;
                Exception originalException = exception;
                while (exception.InnerException != null)
                {
                    strMsg += exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                strMsg += @"StackTrace" + originalException.StackTrace;
                lock (lockErrorLogFile)
                {
                    CLogger.GetInstance().WriteErrorLog(strMsg, strProjectGuid, strJobGuid, strSessionId, file, member, line);
                }
            }
            catch (Exception ex)
            {
                // If logging itself throws, the failure is written to the trace output instead.
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// To Get File Rivision
        /// </summary>
        /// <param name="dropBoxObject"></param>
        /// <param name="dropBoxConnection"></param>
        /// <param name="strAuthAdmin"></param>
        /// <param name="name"></param>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="strSessionId"></param>
        /// <returns></returns>
        private Chilkat.JsonObject GetFileVersion(CDropBoxObject dropBoxObject, CDropBoxConnection dropBoxConnection, string strAuthAdmin, string name, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            // Calls /2/files/list_revisions for the object's path plus the file name and returns
            // the parsed response. Returns null when the connection, token, admin lookup or
            // request fails, or on an exception.
            try
            {

                Chilkat.JsonObject jsonreCut = new Chilkat.JsonObject();
                Chilkat.StringBuilder sbRequestBody = new Chilkat.StringBuilder();
                Chilkat.StringBuilder sbResponseBody = new Chilkat.StringBuilder();

                Chilkat.Rest restConn = new Chilkat.Rest();
                if (restConn.Connect("api.dropboxapi.com/", 443, true, true) != true)
                    return null;

                string strAuthToken = dropBoxConnection.GetAccessToken();
                if (strAuthToken == null)
                {
                    WriteErrorLog(new Exception("Error while getting token to get versions of file " + dropBoxObject.GetPath() + "/" + name + @" "), strProjectGuid, strJobGuid, strSessionId);
                    return null;
                }
                restConn.AddHeader("Authorization", "Bearer " + strAuthToken);

                if (dropBoxObject.GetFolderType() == "TeamFolder")
                {
                    string strErr = "";
                    if (strAuthAdmin == "" && (dropBoxConnection.GetAuthenticatedAdmin(ref strErr, ref strAuthAdmin) != true))
                    {
                        WriteErrorLog(new Exception("Error while creating Authentication Admin for file " + dropBoxObject.GetPath() + "/" + name + @"to get Version And Error is " + strErr), strProjectGuid, strJobGuid, strSessionId);
                        return null;
                    }
                    restConn.AddHeader("Dropbox-Api-Select-Admin", strAuthAdmin);
                }
                else
                {
                    restConn.AddHeader("Dropbox-Api-Select-User", dropBoxObject.GetUserID());
                }

                // Adds the "Content-Type: application/json" header.
                restConn.AddHeader("Content-Type", "application/json");

                Chilkat.JsonObject json = new Chilkat.JsonObject();
                json.UpdateString("path", dropBoxObject.GetPath() + "/" + name);
                json.EmitSb(sbRequestBody);
                if (restConn.FullRequestSb("POST", "https://api.dropboxapi.com/2/files/list_revisions", sbRequestBody, sbResponseBody) != true)
                    return null;

                jsonreCut.LoadSb(sbResponseBody);

                return jsonreCut;
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }


            return null;
        }

        /// <summary>
        /// To Get Renamed FileName with proper numbering
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="strDestinationPath"></param>
        /// <returns></returns>
        private string GetRenamedFileName(int sessionId, string strProjectGuid, string strJobGuid, string strDestinationPath)
        {
            // Finds the first free name by appending _1, _2, ... to the name. When the path has no
            // '/', LastIndexOf returns -1 and fileName is the whole path, and because that path is
            // rooted, Path.Combine returns it unchanged. Example: D:\Backup\Docs gives
            // D:\Backup\Docs_1, or D:\Backup\Docs_2 if that already exists. On an exception the
            // empty string is returned.
            int j = 1;
            string newName = "";
            try
            {
                string fileName = strDestinationPath.Substring(strDestinationPath.LastIndexOf('/') + 1);
                string fileLocation = Path.GetDirectoryName(strDestinationPath);
                string newFileName = fileName + "_" + (j++);
                while (File.Exists(Path.Combine(fileLocation, newFileName)))
                {
                    newFileName = fileName + "_" + (j++);
                }
                newName = Path.Combine(fileLocation, newFileName);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return newName;
        }

        /// <summary>
        /// Function to Get files and  Recursively folders in queue for Asynchronously Enumerate.
        /// </summary>
        /// <param name="dropBoxConnection"></param>
        /// <param name="dropBoxObject"></param>
        /// <param name="strAuthAdmin"></param>
        /// <param name="sessionId"> Session Id </param>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="destnationPath"></param>
        public void GetFilesAndFolders(CDropBoxConnection dropBoxConnection, CDropBoxObject dropBoxObject, string strAuthAdmin, int sessionId, string strProjectGuid, string strJobGuid, string destnationPath)
        {
            // Producer side of the folder listing, run on a thread-pool Task. It fetches the first
            // page with list_folder and follows the cursor with list_folder/continue while
            // has_more is true, enqueuing each page under lockQueue. When retries run out it
            // writes m_taskStatus under lockTaskStatus for the consumer to read.
            try
            {
                //default status code as 200
                string statusCode = "200";
                bool networkFlag = false;

                // retryCount starts at 1 and is not reset after a successful page, so failures
                // across all pages of the folder share one budget. Each failed call raises it, and
                // the retry loop ends at 5: four failed calls, with waits of 5, 10, 20 and 40 s.
                int retryCount = 1;
                string cursor = null;
                int totalPages = 0;

                //Add Try catch for multithreading
                //Already enumurting in asynchrously in serpate thread
                //so need only sleep thread when it throtling

                int nListFolderRetryWaitTime = 5000;

                Chilkat.JsonObject jsonObject = null;
                bool hasMore = false;

                string strErr;

                while (true)
                {
                    do
                    {
                        strErr = "";
                        // A null cursor means the first page has not been fetched yet.
                        if (cursor == null)
                        {
                            jsonObject = ChilkatApiCallForListing(ref statusCode, dropBoxConnection, dropBoxObject, strAuthAdmin, ref strErr);
                        }
                        else
                        {
                            jsonObject = ChilkatApiCallForListingContinue(ref statusCode, dropBoxConnection, dropBoxObject, strAuthAdmin, cursor, ref strErr);
                        }

                        //Controling throttling as per dropbox Api recommend....
                        //on success queue the json object...
                        if (jsonObject != null)
                        {
                            lock (lockQueue)
                                queueJsonObjects.Enqueue(jsonObject);

                            cursor = jsonObject.StringOf("cursor");
                            hasMore = jsonObject.BoolOf("has_more");
                            // A success leaves the retry loop at once, without waiting.
                            break;
                        }
                        else if (jsonObject == null && statusCode == "429")
                        {
                            // A 429 throttle adds a 15 s pause before the normal doubling wait.
                            Thread.Sleep(15000);
                        }
                        else if (jsonObject == null)
                        {
                            //On Failure write error log and retry
                            WriteErrorLog(new Exception("Error while Getting files and Folders of folder " + destnationPath + string.Format(@"And Error is {0} And Retry Count {1}", strErr, retryCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                        }
                        //Next time do the retry ....check the  network...
                        if (NetworkInterface.GetIsNetworkAvailable() == false)
                        {
                            WriteErrorLog(new Exception("No Internet "), strProjectGuid, strJobGuid, sessionId.ToString());
                            CReadWriteJobStatus cReadWriteJobStatus = new CReadWriteJobStatus();
                            cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (NetworkInterface.GetIsNetworkAvailable() == false && !m_cancellationTokenSource.IsCancellationRequested)
                            {
                                Thread.Sleep(1000);
                            }
                            cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                        }
                        networkFlag = true;
                        retryCount++;
                        Thread.Sleep(nListFolderRetryWaitTime);
                        nListFolderRetryWaitTime *= 2;
                    } while (networkFlag && retryCount < 5);


                    // When retries run out while totalPages is 0, the listing is marked Failed and
                    // so is the folder's summary; the waiting enumerate method then gives up on
                    // the folder.
                    if (retryCount >= 5 && totalPages == 0)
                    {
                        WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder " + destnationPath + string.Format(@" In All Retries till Page Count {0}", totalPages)), strProjectGuid, strJobGuid, sessionId.ToString());

                        CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();
                        cReadWriteBackupSummary.UpdateFolderStatus(destnationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                        lock (lockTaskStatus)
                            m_taskStatus = EnumTaskStatus.Failed;
                    }
                    else if (retryCount >= 5)
                    {
                        // Clearing cursor and hasMore ends the outer loop after this pass, and the
                        // listing is marked PartiallyComplete, which makes the folder Failed.
                        cursor = null;
                        hasMore = false;
                        WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder " + destnationPath + string.Format(@" In All Retries till Page Count {0}", totalPages)), strProjectGuid, strJobGuid, sessionId.ToString());

                        lock (lockTaskStatus)
                            m_taskStatus = EnumTaskStatus.PartiallyComplete;
                    }
                    // has_more false means the listing is finished and the Task ends, which lets
                    // the consumer loop finish once the queue is drained.
                    if (hasMore == false)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
        }

        /// <summary>
        /// Function to Check Network drive exist for very long path
        /// </summary>
        /// <param name="strLongPath"></param>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="strSessionId"></param>
        /// <returns></returns>
        public bool IsNetworkPathForLogPathExist(string strLongPath, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            // Returns true when the path starts with at least one backslash, removing them one by
            // one from a local copy. Example: \\server\share\x gives true, and D:\x gives false.
            // An empty path, or one made only of backslashes, ends in an exception from Substring
            // that is logged, and the value reached so far is returned.
            bool retValue = false;
            try
            {
                while (true)
                {
                    if (!(string.Compare(strLongPath.Substring(0, 1), "\\", StringComparison.OrdinalIgnoreCase) == 0))
                        break;

                    strLongPath = strLongPath.Substring(1);
                    retValue = true;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
            return retValue;
        }

        /// <summary>
        /// Function to start Timer to track pause and resume
        /// </summary>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="strSessionId"></param>
        private void CreateTimer(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                // The timer fires at once and then every 2000 ms on a thread-pool thread. The
                // lambda captures the job identifiers, so Tracker needs no other state.
                m_timerToTrackPauseAndResume = new Timer(e => Tracker(strProjectGuid, strJobGuid, strSessionId), null, 0, 2000);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
        }

        /// <summary>
        /// Completion of kill command process
        /// </summary>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="strSessionId"></param>
        private void KillJob(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            // A Stoping request cancels the shared token, and the status is set to Ready so the
            // request is handled once.
            try
            {
                CReadWriteJobStatus cReadWriteJobStatus = new CReadWriteJobStatus();
                // Runs on the timer thread every two seconds. After Cancel,
                // CheckCancellationAndPauseStatus and the network and pause wait loops see
                // IsCancellationRequested and stop.
                if (cReadWriteJobStatus.ReadJobStatus(strProjectGuid, strJobGuid) == EnumJobState.Stoping)
                {
                    m_cancellationTokenSource.Cancel();
                    cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Ready, strProjectGuid, strJobGuid);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
        }

        /// <summary>
        /// Function to start Timer to Kill process
        /// </summary>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="strSessionId"></param>
        private void CreateTimerTOKillProcess(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                // Same 0 ms start and 2000 ms period as the pause timer, calling KillJob.
                m_timerToKillProcess = new Timer(e => KillJob(strProjectGuid, strJobGuid, strSessionId), null, 0, 2000);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
        }

        /// <summary>
        /// Tracker function to track when job status is change by user
        /// </summary>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="strSessionId"></param>
        private void Tracker(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                // Reads the stored job state. Paused is left in place, so the flag is set again on
                // each tick; Resuming clears the flag and is replaced by Running, so it is handled
                // once. Any other state leaves the flag unchanged.
                CReadWriteJobStatus cReadWriteJobStatus = new CReadWriteJobStatus();
                EnumJobState jobState = cReadWriteJobStatus.ReadJobStatus(strProjectGuid, strJobGuid);
                if (jobState == EnumJobState.Paused)
                {
                    m_bIsPaused = true;
                }
                else if (jobState == EnumJobState.Resuming)
                {
                    m_bIsPaused = false;
                    cReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
        }
    }
}

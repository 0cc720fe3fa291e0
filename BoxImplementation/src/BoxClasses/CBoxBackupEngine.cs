/*
 * Backs up Box folders into a local or network directory, one selected object at a time.
 * StartBackup connects as each selected user and hands the folder to EnumurateFullHierarchy or
 * EnumurateOnlyCurrentFolder. These run GetFilesAndFolders on a background task that pages through
 * the folder and queues each page's file items in boxCollections, while the calling thread
 * dequeues pages and downloads each file through DownloadVersion, DownLoadFile, FinalFileDownLoad,
 * GetAndCopyStream and GetStream. Two timers read the stored job status every 2 seconds and set
 * the pause and cancel flags that the loops consult. Per-folder counters, m_taskStatus and
 * m_FilesDetails are instance fields reset at each folder's start, so folders are handled one
 * after another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Box.V2.Exceptions;
using Box.V2.Models;
using BoxImplementation;
using CloudInterfaces;
using ReadWriteXml;
namespace BoxClasses
{
    public class CBoxBackupEngine : ICloudBackupEngine
    {
        #region "Variables..."

        /// <summary>
        /// Text handed back through StartBackup's ref strErrMsg once the loop over selected objects
        /// ends. CheckCancellationAndPauseStatus sets it to "Aborted By User" and DownLoadFile sets
        /// it to "License Limit Exceeded", so whichever is written later is the one reported.
        /// </summary>
        private volatile string m_strErrMsg = "";
        /// <summary>
        /// Guards boxCollections, which the listing task fills and the enumerating thread drains.
        /// </summary>
        object lockQueue = new object();
        /// <summary>
        /// Guards m_taskStatus between the listing task that writes it and the enumerating thread
        /// that reads it.
        /// </summary>
        object lockTaskStatus = new object();
        /// <summary>
        /// Serializes calls into CLogger, because WriteErrorLog runs on the calling thread, on the
        /// listing task and in both timer callbacks.
        /// </summary>
        object lockErrorLogFile = new object();
        /// <summary>
        /// Bytes downloaded for the folder in progress. It is reset when a folder starts and raised
        /// by each successful non-empty download. It is passed to the summary on every file update
        /// and added to cSessionInfo.lTotalBackupSize when the folder ends.
        /// </summary>
        long lTotalBackupSize;
        /// <summary>
        /// Files of the current folder that completed, zero-byte files included. Together with
        /// lFailedFileCount and m_taskStatus, it decides the folder's final summary status.
        /// </summary>
        long lSuccessFileCount;
        /// <summary>
        /// Files of the current folder that failed all five download attempts without a stop being
        /// requested.
        /// </summary>
        long lFailedFileCount;
        /// <summary>
        /// One list per listing page, holding only that page's file items. A successful page always
        /// enqueues a list, even an empty one, and this is what ends the enumerators' wait for the
        /// first page.
        /// </summary>
        Queue<List<BoxItem>> boxCollections = new Queue<List<BoxItem>>();
        /// <summary>
        /// Backup-log entries buffered for the current folder. They are keyed by the file id for
        /// the current content, or by the version id otherwise. They are written out at 5000
        /// entries or when the folder finishes, and only when the log switch is "1".
        /// </summary>
        Dictionary<string, CFileDetail> m_FilesDetails = new Dictionary<string, CFileDetail>();
        /// <summary>
        /// Set and cleared only by the Tracker timer callback. CheckCancellationAndPauseStatus
        /// blocks while it is true.
        /// </summary>
        volatile bool m_bIsPaused;
        /// <summary>
        /// Set only by KillJob and never cleared anywhere in this class. Once a stop is requested,
        /// every later folder, page and file on this instance is skipped.
        /// </summary>
        volatile bool bisCancel;
        /// <summary>
        /// Runs Tracker every 2000 ms. Holding it in a field keeps the timer reachable while the
        /// engine is alive.
        /// </summary>
        System.Threading.Timer m_timerToTrackPauseAndResume;
        /// <summary>
        /// Runs KillJob every 2000 ms, on the same schedule as the pause timer.
        /// </summary>
        System.Threading.Timer m_timerToKillProcess;
        /// <summary>
        /// Outcome of the current folder's listing. Complete is the reset value. Failed means the
        /// first page never arrived. PartiallyComplete means a later page was given up and the rest
        /// of the listing dropped.
        /// </summary>
        private EnumTaskStatus m_taskStatus ;
        #endregion



        #region "Functions..."


        #region "Api Called functions..."
        /// <summary>
        /// Starts the backup.
        /// </summary>
        /// <param name="sourceSelectedObjects">The source selected objects.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        public void StartBackup(ICloudConnection boxConnection, System.Collections.Generic.List<ICloudObject> sourceSelectedObjects, IMigrationFilter cFilterInfo, string destinationPath, string strProjectGuid, string strJobGuid, int sessionId, ref Boolean bIsPaused, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CancellationTokenSource cancellationTokenSource, ref string strErrMsg, CSessionInfo cSessionInfo)
        {
            // Any exception ends the whole run and is only logged. In that case strErrMsg stays as
            // the caller passed it, because the copy from m_strErrMsg sits inside this try.
            try
            {
                // A progress-detail file left by an earlier run of the same job is removed, so
                // this run's progress starts empty.
                var strProgressDetailPath = CPathHandle.GetCurrentProgreesDetailPath(strProjectGuid, strJobGuid);
                if (System.IO.File.Exists(strProgressDetailPath))
                {
                    System.IO.File.Delete(strProgressDetailPath);
                }
                // Both timers fire at once and then every 2 seconds, so pause and stop requests
                // are picked up before the first folder starts.
                CreateTimer(strProjectGuid, strJobGuid, sessionId.ToString());
                CreateTimerTOKillProcess(strProjectGuid, strJobGuid, sessionId.ToString());
                // The connection must be a CBoxConnection. Any other implementation throws
                // InvalidCastException, which the catch below logs, ending the run.
                CBoxConnection cBoxConnect = (CBoxConnection)boxConnection;

                // Each selected object is cast to CBoxObject. Its GetId supplies the user to act
                // as, and the object itself is the root folder to back up.
                foreach (CBoxObject selectedFolder in sourceSelectedObjects)
                {
                    // No folder has been chosen yet, so a pause at this point records its status
                    // against an empty destination path.
                    if (!CheckCancellationAndPauseStatus("", strProjectGuid, strJobGuid, sessionId))
                    {
                        break;
                    }

                    string strUserId = selectedFolder.GetId();
                    // The user id is stored on the shared credential before Connect, so each
                    // attempt authenticates as this selected object's user.
                    cBoxConnect.GetCBoxCredential().SetUserId(strUserId);
                    bool bIsConnected = false;
                    // Attempt counter for the connection loop. The loop runs while unconnected and
                    // while the counter is at most 5, giving five attempts with no delay between
                    // them. Example: five failures raise it to 6 and the loop stops.
                    int globalretrycount = 1;
                    do
                    {
                        string strConnectionErrorMessage = "";

                        if (cBoxConnect.Connect(cBoxConnect.GetCBoxCredential(), ref strConnectionErrorMessage, cFilterInfo.GetTimeOut()))
                        {
                            bIsConnected = true;
                        }
                        else
                        {
                           
                            // Each failed attempt is logged with the connection error, the user id
                            // and the attempt number.
                            WriteErrorLog(new Exception("Error While creating user client with user Id And Error is " + strConnectionErrorMessage + " :" + strUserId + "  Retry Count " + globalretrycount), strProjectGuid, strJobGuid, sessionId.ToString());
                            globalretrycount++;
                        }
                    } while (!bIsConnected && globalretrycount <= 5);
                    if (bIsConnected)
                    {
                        // Client bound to the user just connected; all listing and downloading for
                        // this object goes through it.
                        Box.V2.BoxClient userClient = cBoxConnect.GetUserClient(strUserId);
                        // Check states other than the two handled here leave the object untouched.
                        if (selectedFolder.GetCheckState() == DownloadType.DownloadWithFullHierarchy)
                        {
                            //process All Entities
                            if (!EnumurateFullHierarchy(selectedFolder, userClient, cFilterInfo, destinationPath, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                                break;
                        }
                        else if (selectedFolder.GetCheckState() == DownloadType.DownloadCurrentFolderOnly)
                        {
                            // Both enumerators return false only when DownLoadFile found the
                            // license storage limit reached. The break therefore stops all
                            // remaining selected objects.
                            if (!EnumurateOnlyCurrentFolder(selectedFolder, userClient, cFilterInfo, destinationPath, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                                break;
                        }
                    }
                    else
                    {
                        // After five failed attempts this object is skipped, and the loop moves on
                        // to the next selected object.
                        WriteErrorLog(new Exception("Error While creating user client with user Id " + strUserId + " in All Retries"), strProjectGuid, strJobGuid, sessionId.ToString());
                    }
                }
                // Reports the abort or license message, if either was set, back to the caller.
                strErrMsg = m_strErrMsg;
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
        }
        #endregion

        #region "Helper Functions..."
        /// <summary>
        /// Enumurates the full hierarchy.
        /// </summary>
        /// <param name="folderObject">The folder object.</param>
        /// <param name="userClient">The user client.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns></returns>
        private bool EnumurateFullHierarchy(CBoxObject folderObject, Box.V2.BoxClient userClient, IMigrationFilter cFilterInfo, string destinationPath, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            // Backs up one folder and then its subfolders, depth first. Returns false only when a
            // download hit the license limit. Every other failure is logged or written to the
            // summary, and true is returned so sibling folders continue.
            try
            {

                // These counters and the buffers below are instance fields shared by every level
                // of the recursion. Resetting them here is harmless because a parent's status is
                // already written before its children are visited.
                lTotalBackupSize = 0;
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
                // Clearing here drops any entries that an earlier folder left unwritten, such as
                // one that ended on a failed listing or a license stop.
                m_FilesDetails.Clear();

                // AddProgressStatusAndCreateFolder rewrites destinationPath by ref into the full
                // created path. Children need the base kept here, because their GetPath is already
                // the whole relative path from the root. Example: base D:\Backup with child path
                // Docs\Sub gives D:\Backup\Docs\Sub.
                var beforeFolderAndFileCreationDestinationPath = destinationPath;


                //Create Current Folder
                if (AddProgressStatusAndCreateFolder(folderObject, ref destinationPath, strProjectGuid, strJobGuid, sessionId, cSessionInfo))
                {
                    // Current folder created 

                    destinationPath = destinationPath.Trim();
                    // Registers the folder in the current-processing details with zero counts.
                    // DownLoadFile updates it per file, and it is removed once the queue has been
                    // drained.
                    new CReadWriteCurrentProcessingDetails().AddFolderDetail(new CurrentProcessedFolderDetail()
                    {
                        FolderPath = destinationPath,
                        FolderName = System.IO.Path.GetFileName(destinationPath),
                        TotalFileCount = "0",
                        ProcessedFileCount = "0"
                    }, strProjectGuid, strJobGuid);

                    // Writes a Processing row keyed by the destination path. Every later status or
                    // count update for this folder refers to it by that same path.
                    CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();
                    cReadWriteBackupSummary.WriteBackupSummary(new CFolderDetail()
                    {
                        SourcePath = folderObject.GetPath(),
                        DestinationPath = destinationPath,
                        SuccessFileCount = "0",
                        FailFileCount = "0",
                        Status = "Processing",
                        ErrorDetails = null,
                        FolderId = destinationPath,
                        FolderProcessedEndTime = "",
                        TotalSizeBackup = "0"

                    }, strProjectGuid, strJobGuid, sessionId.ToString());



                    // Filled by the listing task and read only after the drain loop below, which
                    // normally ends once that task has completed.
                    List<CBoxObject> childFolders = new List<CBoxObject>();
                    // Listing runs on a thread-pool task, so downloads from the first page can
                    // start while later pages are still being fetched.
                    Task listingTask = Task.Run(() =>
                    {
                        GetFilesAndFolders(userClient, folderObject, childFolders,strProjectGuid,strJobGuid,sessionId, destinationPath);
                    });
                    // Snapshots of the shared queue length and of the listing status, each read
                    // under its own lock.
                    int iQueueCount = 0;
                    EnumTaskStatus iTaskStatus = EnumTaskStatus.Processing;
                    lock (lockQueue)
                    {
                        iQueueCount = boxCollections.Count;
                    }
                    lock (lockTaskStatus)
                    {
                        iTaskStatus = m_taskStatus;
                    }

                    // Polls once a second until the first page is queued, the listing reports
                    // Failed, or a stop is requested.
                    while (!bisCancel && iQueueCount == 0 && iTaskStatus != EnumTaskStatus.Failed)
                    {
                        Thread.Sleep(1000);
                        lock (lockQueue)
                        {
                            iQueueCount = boxCollections.Count;
                        }
                        lock (lockTaskStatus)
                        {
                            iTaskStatus = m_taskStatus;
                        }
                    }

                    // The first page could not be listed, so nothing is downloaded and no
                    // subfolder is visited. Returning true lets the caller go on with the next
                    // folder.
                    if (iTaskStatus == EnumTaskStatus.Failed)
                    {
                        cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid,
                            sessionId.ToString(), "Failed", DateTime.Now.ToString());
                        return true;
                    }


                    // Keeps running while pages are waiting or the listing task may still add
                    // more.
                    while (boxCollections.Count != 0 || listingTask.IsCompleted == false)
                    {
                        // A stop ends the drain, and the status block below then marks the folder
                        // Aborted By User.
                        if (!CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId))
                        {
                            break;
                        }
                        List<BoxItem> files = null;
                        lock (lockQueue)
                        {
                            if (boxCollections.Count != 0)
                            {
                                files = boxCollections.Dequeue();
                            }
                        }
                        // The task is still fetching the next page, so wait a second and look
                        // again.
                        if (files == null)
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                        // False here means the license limit was reached. The folder's totals are
                        // still added to the session, and false is passed up so that every level
                        // of the recursion and StartBackup stop.
                        if (!EnumrateAndDownloadFiles(files, folderObject, destinationPath, cFilterInfo, userClient, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                        {
                            cSessionInfo.lTotalBackupSize += lTotalBackupSize;
                            cSessionInfo.lTotalSuccessFolderCount += 1;
                            return false;
                        }
                    }

                    // Remove from process List.

                    new CReadWriteCurrentProcessingDetails().RemoveFolderDetail(destinationPath, strProjectGuid, strJobGuid);


                    // The end time is taken once, so every status branch below records the same
                    // value.
                    var strEndTime = DateTime.Now.ToString();
                    // The folder is added to the session totals whatever status it ends with,
                    // Failed and Aborted By User included.
                    cSessionInfo.lTotalBackupSize += lTotalBackupSize;
                    cSessionInfo.lTotalSuccessFolderCount += 1;
                    // With log switch "1", this writes the entries not yet flushed by the
                    // 5000-entry check in UpdateFileDetailAndFolderDetail.
                    if (strBackupLogWriteOrNot == "1")
                    {
                        if (m_FilesDetails.Count != 0)
                        {
                            new CReadWriteBackupLog().WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionId.ToString());
                            m_FilesDetails.Clear();
                        }
                    }

                    // A stop takes precedence over the file counts.
                    if (bisCancel)
                    {
                        cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Aborted By User", strEndTime);
                    }
                    else
                    {
                        
                        // Final listing outcome, read under the lock because the listing task
                        // writes it.
                        EnumTaskStatus result;
                        lock (lockTaskStatus)
                        {
                            result = m_taskStatus;
                        }

                        // The folder is Completed when no file failed and the whole listing was
                        // read, whether or not any file was downloaded. It is Failed when any file
                        // failed, or when a later page was given up even though every listed file
                        // succeeded. Example: 12 done, 0 failed, Complete gives Completed; 12
                        // done, 0 failed, PartiallyComplete gives Failed.
                        if ((lSuccessFileCount == 0 && lFailedFileCount == 0 && result == EnumTaskStatus.Complete)
                            || (lSuccessFileCount != 0 && lFailedFileCount == 0 && result == EnumTaskStatus.Complete))
                        {
                            cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Completed", strEndTime);
                        }else if((lSuccessFileCount != 0 && lFailedFileCount == 0 && result == EnumTaskStatus.PartiallyComplete)
                      || (lSuccessFileCount == 0 && lFailedFileCount == 0 && result == EnumTaskStatus.PartiallyComplete)
                      || (lFailedFileCount != 0 ))
                        {
                            cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", strEndTime);
                        }
                    }
                    // Subfolders are visited only after this folder's status is final. A stop
                    // between them ends the loop, and the method then returns true.
                    foreach (CBoxObject boxObject in childFolders)
                    {
                        if (!CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId))
                        {
                            break;
                        }
                        // Each child receives the original base path rather than this folder's
                        // path, because the child's own path already contains this folder's name.
                        if (!EnumurateFullHierarchy(boxObject, userClient, cFilterInfo, beforeFolderAndFileCreationDestinationPath, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                        {
                            // Passes a license stop up unchanged.
                            return false;
                        }
                    }
                }
                else
                {
                    // Please update details in Backup Summary file if Creating current folder fails
                    CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();

                    // No listing happens when the local folder cannot be created, so neither its
                    // files nor any of its subfolders are backed up. A Failed row records the
                    // folder instead.
                    CFolderDetail cFolderDetail = new CFolderDetail()
                    {
                        SourcePath = folderObject.GetPath(),
                        DestinationPath = destinationPath + "\\" + folderObject.GetPath(),
                        SuccessFileCount = "0",
                        FailFileCount = "0",
                        Status = "Failed",
                        ErrorDetails = null,
                        FolderId = destinationPath + "\\" + folderObject.GetPath(),
                    };
                    cFolderDetail.FolderProcessedEndTime = DateTime.Now.ToString();
                    cFolderDetail.TotalSizeBackup = "0";
                    cReadWriteBackupSummary.WriteBackupSummary(cFolderDetail, strProjectGuid, strJobGuid, sessionId.ToString());
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged; returning true keeps the caller going with the
                // next folder.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }
        /// <summary>
        /// Adds the progress status and create folder.
        /// </summary>
        /// <param name="folderObject">The folder object.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns></returns>
        private bool AddProgressStatusAndCreateFolder(CBoxObject folderObject, ref string destinationPath, string strProjectGuid, string strJobGuid, int sessionId, CSessionInfo cSessionInfo)
        {
            // Ends true only if every segment of the path exists or was created. A failing segment
            // sets it to false and stops the loop.
            bool blnISFolderCreated = false;

            try    //outer tryCatch
            {
                CReadWriteProgressStatus cReadWriteProgressStatus = new CReadWriteProgressStatus();
                // Progress message written before any directory work starts.
                cReadWriteProgressStatus.WriteOrUpdateJobStatus("Start Processing folder " + folderObject.GetPath(), strProjectGuid, strJobGuid);

                Validator obValidator = new Validator();
                char[] chrUnAuthorisedChar = { Path.DirectorySeparatorChar };
                // The Box path is split on the platform separator, the same character Path.Combine
                // used when building child paths. Each segment then has the listed invalid
                // characters replaced.
                string[] arrAllFolderName = folderObject.GetPath().Split(chrUnAuthorisedChar);
                for (int iCnt = 0; iCnt < arrAllFolderName.Length; iCnt++)
                {
                    string strFolderName = arrAllFolderName[iCnt];
                    obValidator.ReplaceInvalidChar(ref strFolderName, "*:?<>|\\/\"");
                    arrAllFolderName[iCnt] = strFolderName;
                }
                // These flags make sure the extended-length prefix is added only once, for a local
                // path and for a network path respectively.
                Boolean bCanHandleLongPath = false;
                Boolean cIsNetworkPathForLongPathHanded = false;

                foreach (string strFolderName in arrAllFolderName)
                {

                    // destinationPath is a ref parameter, so after the loop the caller holds the
                    // deepest path reached, whether or not it was created.
                    destinationPath = System.IO.Path.Combine(destinationPath, strFolderName);


                    // Once the path reaches 248 characters it gets the extended-length prefix. A
                    // path starting with a backslash is treated as network: \\server\share\x
                    // becomes \\?\UNC\server\share\x, while C:\Data\x becomes \\?\C:\Data\x. After
                    // prefixing, both forms start with a backslash, so later segments take the
                    // network branch, and the flags stop a second prefix.
                    if (destinationPath.Length >= 248)
                    {
                        if (IsNetworkPathForLogPathExist(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString()))
                        {
                            if (cIsNetworkPathForLongPathHanded == false && bCanHandleLongPath == false)
                            {
                                // Drops the two leading backslashes in front of the server name
                                // before the UNC prefix is added.
                                destinationPath = destinationPath.Substring(2);
                                destinationPath = @"\\?\UNC\" + destinationPath;
                                cIsNetworkPathForLongPathHanded = true;
                            }
                        }
                        else
                        {
                            if (bCanHandleLongPath == false)
                            {
                                destinationPath = @"\\?\" + destinationPath;
                                bCanHandleLongPath = true;
                            }
                        }
                    }


                    // A file with the folder's name would block CreateDirectory. It is moved aside
                    // first, and the rename is recorded in the summary and counted in the session.
                    if (System.IO.File.Exists(destinationPath))
                    {
                        // Returns the path with _1, _2 and so on appended, taking the first name
                        // not used by an existing file.
                        string newFolderPath = GetRenamedFileName(sessionId, strProjectGuid, strJobGuid, destinationPath);
                        System.IO.File.Move(destinationPath, newFolderPath);

                        string actualOldFolderPath = "";
                        if (destinationPath.Length - strFolderName.Length < 248)
                        {
                            actualOldFolderPath = System.IO.Path.GetDirectoryName(destinationPath.Substring(4));
                        }
                        else
                        {
                            actualOldFolderPath = System.IO.Path.GetDirectoryName(destinationPath);
                        }

                        new CReadWriteBackupSummary().WriteRenameDetails(new CRenameFileDetail { OldFileName = destinationPath, NewFileName = newFolderPath }, actualOldFolderPath, strProjectGuid, strJobGuid, sessionId.ToString());
                        cSessionInfo.lTotalRenameCount += 1;
                    }

                    try
                    {
                        // A folder that already exists counts as created.
                        if (!System.IO.Directory.Exists(destinationPath))
                        {
                            // CreateDirectory also creates any missing parent directories along
                            // the way.
                            if (System.IO.Directory.CreateDirectory(destinationPath) != null)
                            {
                                blnISFolderCreated = true;
                            }
                        }
                        else blnISFolderCreated = true;
                    }
                    catch (Exception ex)
                    {
                        // Logs the error and stops at the failing segment; destinationPath keeps
                        // that segment.
                        WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
                        blnISFolderCreated = false;
                        break;
                    }
                }
                // Written after the loop whether or not creation succeeded.
                cReadWriteProgressStatus.WriteOrUpdateJobStatus("Creating folder " + destinationPath + " in Local....", strProjectGuid, strJobGuid);
            } //outer tryCatch
            catch (Exception ex)
            {
                // Returns whatever value the flag held when the exception occurred.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return blnISFolderCreated;
        }
        /// <summary>
        /// Enumurates the only current folder.
        /// </summary>
        /// <param name="folderObject">The folder object.</param>
        /// <param name="userClient">The user client.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns></returns>
        private bool EnumurateOnlyCurrentFolder(CBoxObject folderObject, Box.V2.BoxClient userClient, IMigrationFilter cFilterInfo, string destinationPath, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            // Runs the same sequence as EnumurateFullHierarchy for a single folder; subfolders
            // found by the listing are not visited. Returns false only after a license stop.
            try
            {


                // Per-folder state is reset here too, because both enumerators share the same
                // fields.
                lTotalBackupSize = 0;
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


                //Create Current Folder
                if (AddProgressStatusAndCreateFolder(folderObject, ref destinationPath, strProjectGuid, strJobGuid, sessionId, cSessionInfo))
                {
                    // Current folder created 
                    destinationPath = destinationPath.Trim();
                    // Current-processing entry with zero counts, removed after the drain loop.
                    new CReadWriteCurrentProcessingDetails().AddFolderDetail(new CurrentProcessedFolderDetail()
                    {
                        FolderPath = destinationPath,
                        FolderName = System.IO.Path.GetFileName(destinationPath),
                        TotalFileCount = "0",
                        ProcessedFileCount = "0"
                    }, strProjectGuid, strJobGuid);

                    // Processing summary row keyed by the created destination path; later status
                    // updates find it by that path.
                    CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();
                    cReadWriteBackupSummary.WriteBackupSummary(new CFolderDetail()
                    {
                        SourcePath = folderObject.GetPath(),
                        DestinationPath = destinationPath,
                        SuccessFileCount = "0",
                        FailFileCount = "0",
                        Status = "Processing",
                        ErrorDetails = null,
                        FolderId = destinationPath,
                        FolderProcessedEndTime = "",
                        TotalSizeBackup = "0"

                    }, strProjectGuid, strJobGuid, sessionId.ToString());


                    // Receives the subfolders found by the listing; this method does not descend
                    // into them.
                    List<CBoxObject> childFolders = new List<CBoxObject>();
                    // The background listing feeds boxCollections page by page while this thread
                    // downloads.
                    Task listingTask = Task.Run(() =>
                    {
                        GetFilesAndFolders(userClient, folderObject, childFolders, strProjectGuid, strJobGuid, sessionId, destinationPath);
                    });
                    int iQueueCount = 0;
                    EnumTaskStatus iTaskStatus = EnumTaskStatus.Processing;
                    lock (lockQueue)
                    {
                        iQueueCount = boxCollections.Count;
                    }
                    lock (lockTaskStatus)
                    {
                        iTaskStatus = m_taskStatus;
                    }

                    // Waits in one-second steps for the first page, a Failed listing or a stop.
                    while (!bisCancel && iQueueCount == 0 && iTaskStatus != EnumTaskStatus.Failed)
                    {
                        Thread.Sleep(1000);
                        lock (lockQueue)
                        {
                            iQueueCount = boxCollections.Count;
                        }
                        lock (lockTaskStatus)
                        {
                            iTaskStatus = m_taskStatus;
                        }
                    }

                    // The first page was not listed, so the folder is marked Failed and nothing is
                    // downloaded.
                    if (iTaskStatus == EnumTaskStatus.Failed)
                    {
                        cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                        return true;
                    }


                    // Drains pages until the queue is empty and the listing task has finished.
                    while (boxCollections.Count != 0 || listingTask.IsCompleted == false)
                    {
                        if (!CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId))
                        {
                            break;
                        }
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
                        // False means the license limit stopped a download. The totals are still
                        // added to the session before the stop is passed up.
                        if (!EnumrateAndDownloadFiles(files, folderObject, destinationPath, cFilterInfo, userClient, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                        {
                            cSessionInfo.lTotalBackupSize += lTotalBackupSize;
                            cSessionInfo.lTotalSuccessFolderCount += 1;
                            return false;
                        }
                    }

                    // Remove from process List.

                    new CReadWriteCurrentProcessingDetails().RemoveFolderDetail(destinationPath, strProjectGuid, strJobGuid);


                    // The folder's totals go into the session regardless of its final status.
                    var strEndTime = DateTime.Now.ToString();
                    cSessionInfo.lTotalBackupSize += lTotalBackupSize;
                    cSessionInfo.lTotalSuccessFolderCount += 1;
                    // Flushes the buffered log entries when the log switch is "1".
                    if (strBackupLogWriteOrNot == "1" && m_FilesDetails.Count != 0)
                    {
                        new CReadWriteBackupLog().WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionId.ToString());
                        m_FilesDetails.Clear();
                    }


                    // A stop marks the folder Aborted By User, whatever the counts say.
                    if (bisCancel)
                    {
                        cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Aborted By User", strEndTime);
                    }
                    else
                    {
                        EnumTaskStatus result;
                        lock (lockTaskStatus)
                        {
                            result = m_taskStatus;
                        }

                        // Same status rule as the full-hierarchy case: Completed only with no
                        // failed file and a complete listing, otherwise Failed.
                        if ((lSuccessFileCount == 0 && lFailedFileCount == 0 && result == EnumTaskStatus.Complete)
                            || (lSuccessFileCount != 0 && lFailedFileCount == 0 && result == EnumTaskStatus.Complete))
                        {
                            cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Completed", strEndTime);
                        }
                        else if ((lSuccessFileCount != 0 && lFailedFileCount == 0 && result == EnumTaskStatus.PartiallyComplete)
                      || (lSuccessFileCount == 0 && lFailedFileCount == 0 && result == EnumTaskStatus.PartiallyComplete)
                      || (lFailedFileCount != 0))
                        {
                            cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", strEndTime);
                        }

                    }
                }
                else
                {
                    // Please update details in Backup Summary file if Creating current folder fails
                    CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();

                    // Records a Failed row when the local folder could not be created.
                    CFolderDetail cFolderDetail = new CFolderDetail()
                    {
                        SourcePath = folderObject.GetPath(),
                        DestinationPath = destinationPath + "\\" + folderObject.GetPath(),
                        SuccessFileCount = "0",
                        FailFileCount = "0",
                        Status = "Failed",
                        ErrorDetails = null,
                        FolderId = destinationPath + "\\" + folderObject.GetPath(),
                    };
                    cFolderDetail.FolderProcessedEndTime = DateTime.Now.ToString();
                    cFolderDetail.TotalSizeBackup = "0";
                    cReadWriteBackupSummary.WriteBackupSummary(cFolderDetail, strProjectGuid, strJobGuid, sessionId.ToString());
                }
            }
            catch (Exception ex)
            {
                // The exception is logged; returning true lets StartBackup continue with the next
                // selected object.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }

        /// <summary>
        /// Gets the file from box.
        /// </summary>
        /// <param name="destinationPath">The destination path.</param>
        /// <returns></returns>
        private bool DownloadVersion(CBoxObject folderObject,string fileId, string destinationPath, IMigrationFilter cFilterInfo, Box.V2.BoxClient boxClient, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, string strFileName, CSessionInfo cSessionInfo)
        {
            // Decides how one listed file is saved. With versions off, the current content is
            // fetched once under its own name. Otherwise DownloadAllVersion or
            // DownLoadMostRecentVersions is used. Returns false only for a license stop.
            try
            {
                if (cFilterInfo.GetIncludeVersionCheck())
                {
                    if (cFilterInfo.GetAllVersionsCheck())
                    {
                        if (!DownloadAllVersion(folderObject, fileId, destinationPath, cFilterInfo, boxClient, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, strFileName, cSessionInfo))
                            return false;
                    }
                    else
                    {
                        // A value that does not convert to an int throws; the catch below logs it,
                        // and the file is skipped.
                        var noofrecentversions = Convert.ToInt32(cFilterInfo.GetNumberOfRecentVersions());

                        if (!DownLoadMostRecentVersions(folderObject, fileId, destinationPath, cFilterInfo, boxClient, noofrecentversions, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, strFileName, cSessionInfo))
                            return false;
                    }
                }
                else
                {
                    BoxFile fileDetail = null;
                    string strErrMsg = "";
                    // The attempt counter starts at 1 and rises on each failure, and the loop
                    // stops once it passes 3. With backoff waits of 5, 10 and 20 seconds, three
                    // failures end with retryCount at 4 after about 35 seconds of waiting.
                    int retryCount = 1;
                    Boolean bIsErrorFound = false;
                    int time = 5000;
                    do
                    {
                        // A stop leaves the loop early, and the check after the loop then sees
                        // bisCancel.
                        if (!CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId))
                        {
                            break;
                        }
                        fileDetail = GetFileDetail(boxClient, fileId, ref strErrMsg, strProjectGuid, strJobGuid, sessionId.ToString());
                        if (fileDetail == null)
                        {
                            // GetFileDetail reports "No Internet" only when the machine has no
                            // network. The job is marked NoInternet, the thread waits until a
                            // network is back or a stop arrives, and the job is set back to
                            // Running. The wait still counts as one attempt.
                            if (strErrMsg == "No Internet")
                            {
                                WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());

                                var jobStatus = new CReadWriteJobStatus();
                                jobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);

                                while (!NetworkInterface.GetIsNetworkAvailable() && !bisCancel)
                                {
                                    System.Threading.Thread.Sleep(1000);
                                }
                                WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());

                                jobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                                retryCount = retryCount + 1;
                                bIsErrorFound = true;
                            }
                            else
                            {
                                retryCount = retryCount + 1;
                                bIsErrorFound = true;
                            }
                            var strError = "Error while getting File " + destinationPath + "/" + strFileName + " Information to Download File And Error is " + strErrMsg + " " + string.Format("retry Count {0}", retryCount);
                            WriteErrorLog(new Exception(strError), strProjectGuid, strJobGuid, sessionId.ToString());
                            // The backoff doubles after every failure, the last one included.
                            System.Threading.Thread.Sleep(time);
                            time = time * 2;
                        }
                        else
                        {
                            bIsErrorFound = false;
                        }

                    } while (retryCount <= 3 & bIsErrorFound == true);

                    // The file is skipped: it counts neither as a success nor as a failure, and
                    // true lets the rest of the folder continue.
                    if (retryCount >= 4 || bisCancel)
                    {
                        var strError = "Error while Getting Information of file " + destinationPath + "/" + strFileName + " to Download it ";
                        WriteErrorLog(new Exception(strError), strProjectGuid, strJobGuid, sessionId.ToString());
                        return true;
                    }

                    var filename = fileDetail.Name;
                    // The Box name has the listed characters replaced before it becomes the local
                    // name and supplies the extension for the filter.
                    new Validator().ReplaceInvalidChar(ref filename, "*:?<>|\\/\"");
                    // A missing ModifiedAt becomes the default value, DateTime.MinValue, which
                    // falls outside any date range that starts later.
                    if (CheckFilter(cFilterInfo, fileDetail.ModifiedAt.GetValueOrDefault().DateTime, Path.GetExtension(filename), strProjectGuid, strJobGuid, sessionId) == true)
                    {
                        // Size.Value throws when the size is absent; the catch below logs it, and
                        // the file is skipped.
                        if (!DownLoadFile(Path.Combine(destinationPath, filename), fileDetail.Id, "", filename, fileDetail.Size.Value, folderObject, boxClient, cFilterInfo, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, and true lets the remaining files still be tried.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }
        /// <summary>
        /// Saves the current content and every non-trashed earlier version of one file, each under
        /// a "(Version n.0)" name. File information and the version list are fetched with the same
        /// retry and no-network handling as DownloadVersion. A file whose information or versions
        /// cannot be read is logged and skipped, with true returned.
        /// </summary>
        private bool DownloadAllVersion(CBoxObject folderObject, string fileId, string destinationPath, IMigrationFilter cFilterInfo, Box.V2.BoxClient boxClient, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, string strFileName, CSessionInfo cSessionInfo)
        {
            try
            {

                BoxFile fileDetail = null;
                string strErrMsg = "";
                // retryCount is not reset before the version-list loop, so the attempts left for
                // the list are whatever the info loop left. Example: one failed info attempt
                // leaves retryCount at 2, so the version list gets two tries before the count
                // reaches 4.
                int retryCount = 1;
                Boolean bIsErrorFound = false;
                int time = 5000;
                do
                {
                    if (!CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId))
                    {
                        break;
                    }
                    fileDetail = GetFileDetail(boxClient, fileId, ref strErrMsg, strProjectGuid, strJobGuid, sessionId.ToString());
                    if (fileDetail == null)
                    {
                        if (strErrMsg == "No Internet")
                        {
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());

                            var jobStatus = new CReadWriteJobStatus();
                            jobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);

                            while (!NetworkInterface.GetIsNetworkAvailable() && !bisCancel)
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                            WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());

                            jobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            retryCount = retryCount + 1;
                            bIsErrorFound = true;
                        }
                        else
                        {
                            retryCount = retryCount + 1;
                            bIsErrorFound = true;
                        }
                        var strError = "Error while getting File " + destinationPath + "/" + strFileName + " Information to Get Its Versions And Error is " + strErrMsg + " " + string.Format("retry Count {0}", retryCount);
                        WriteErrorLog(new Exception(strError), strProjectGuid, strJobGuid, sessionId.ToString());
                        System.Threading.Thread.Sleep(time);
                        time = time * 2;
                    }
                    else
                    {
                        bIsErrorFound = false;
                    }

                } while (retryCount <= 3 & bIsErrorFound == true);

                if (retryCount >= 4 || bisCancel)
                {
                    var strError = "Error while Getting Information of file " + destinationPath + "/" + strFileName + " to Get Its Versions";
                    WriteErrorLog(new Exception(strError), strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }

                    // An empty collection, replaced through GetFileVersion's ref parameter when
                    // that call succeeds.
                    BoxCollection<BoxFileVersion> fileVersions = new BoxCollection<BoxFileVersion>();
                 // The backoff restarts at 5 seconds for the version-list loop.
                 time = 5000;
                do
                {
                    if (!CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId))
                    {
                        break;
                    }
                    if (!GetFileVersion(ref fileVersions, boxClient, fileId, ref strErrMsg, strProjectGuid, strJobGuid, sessionId))
                    {
                        if (strErrMsg == "No Internet")
                        {
                            // Discards any partial result before the next attempt.
                            fileVersions = null;
                            fileVersions = new BoxCollection<BoxFileVersion>();
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());

                            var jobStatus = new CReadWriteJobStatus();
                            jobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);

                            while (!NetworkInterface.GetIsNetworkAvailable() && !bisCancel)
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                            WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                            
                            jobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            retryCount++;
                            bIsErrorFound = true;
                        }
                        else
                        {
                            retryCount++;
                            bIsErrorFound = true;
                        }
                        var strError = "Error while getting Versions of File " + destinationPath + "/" + strFileName + " And Error is " + strErrMsg + " " + string.Format("retry Count {0}", retryCount);
                        WriteErrorLog(new Exception(strError), strProjectGuid, strJobGuid, sessionId.ToString());
                        System.Threading.Thread.Sleep(time);
                        time = time * 2;
                    }
                    else
                    {
                        bIsErrorFound = false;
                    }
                } while (retryCount <= 3 & bIsErrorFound == true);

                if (retryCount >= 4 || bisCancel)
                {
                    var strError = "Error while getting Versions of File " + destinationPath + "/" + strFileName;
                    WriteErrorLog(new Exception(strError), strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }
                // The current file counts as the newest version, so numbering starts one above the
                // number of non-trashed history entries. Example: 4 entries with 1 trashed gives
                // 4. The current content is saved as Version 4.0, and the three remaining entries,
                // in the order returned, as 3.0, 2.0 and 1.0.
                int iVersionCount = fileVersions.Entries.Count + 1 - GetNumberOfDeletedVersions(fileVersions, strProjectGuid, strJobGuid, sessionId);
                var strNameOfFile = fileDetail.Name;
                // Builds the numbered name for the current content.
                GetFileName(ref strNameOfFile, iVersionCount, strProjectGuid, strJobGuid, sessionId);
                iVersionCount = iVersionCount - 1;
                if (CheckFilter(cFilterInfo, fileDetail.ModifiedAt.GetValueOrDefault().DateTime, Path.GetExtension(strNameOfFile), strProjectGuid, strJobGuid, sessionId) == true)
                {
                    destinationPath = destinationPath.Trim();
                    // Version id "1" marks the current content; GetStream and the log key treat it
                    // the same as an empty id.
                    if (!DownLoadFile(Path.Combine(destinationPath, strNameOfFile), fileId, "1", fileDetail.Name + (iVersionCount + 1).ToString(), fileDetail.Size.Value, folderObject, boxClient, cFilterInfo, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                    {
                        return false;
                    }
                }
                foreach (BoxFileVersion version in fileVersions.Entries)
                {
                    if (!CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId))
                    {
                        break;
                    }
                    // Trashed entries are skipped and do not use up a number.
                    if (version.TrashedAt == null)
                    {
                        var strNameOfFile1 = fileDetail.Name;
                        GetFileName(ref strNameOfFile1, iVersionCount, strProjectGuid, strJobGuid, sessionId);
                        iVersionCount = iVersionCount - 1;
                        // The filter uses the file's own modification date and extension for every
                        // version, so all versions pass or fail it together.
                        if (CheckFilter(cFilterInfo, fileDetail.ModifiedAt.GetValueOrDefault().DateTime, Path.GetExtension(strNameOfFile1), strProjectGuid, strJobGuid, sessionId) == true)
                        {
                            destinationPath = destinationPath.Trim();
                            // Downloads this version by its id, using the version's own size for
                            // the license check and for chunking.
                            if (!DownLoadFile(Path.Combine(destinationPath, strNameOfFile1), fileId, version.Id, fileDetail.Name, version.Size.Value, folderObject, boxClient, cFilterInfo, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                            {
                                return false;
                            }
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
        /// Downloads one file or version to a local path and records the outcome in the summary,
        /// the log buffer, the progress details and the counters. Returns false only when the
        /// license storage check fails, which stops the whole run. Exceptions and failed downloads
        /// return true.
        /// </summary>
        private bool DownLoadFile(string destinationPath, string fileId, string versionId, string fileName, long fileSize, CBoxObject folderObject, Box.V2.BoxClient userClient, IMigrationFilter cFilterInfo, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            string tempFileName = fileName;
            string destPath = "";
            try
            {
                // Asks the license validator whether fileSize more bytes may be stored. AddStorage
                // is called only after a successful non-empty download.
                if (licenseValidator.CheckStorageLeft(fileSize))
                {
                    // Paths of 260 characters or more get the extended-length prefix unless they
                    // already have it: \\server\share\f becomes \\?\UNC\server\share\f, and C:\f
                    // becomes \\?\C:\f. Folder paths are already prefixed from 248 characters, so
                    // many long file paths arrive with the prefix in place.
                    if (destinationPath.Length >= 260)
                    {
                        if (destinationPath.Substring(0, 4) != @"\\?\")
                        {
                            if (destinationPath.Substring(0, 2) == @"\\")
                            {
                                if (!destinationPath.Contains(@"\\?\UNC\"))
                                {
                                    string strfolderPath = destinationPath.Substring(2);
                                    strfolderPath = @"\\?\UNC\" + strfolderPath;
                                    destinationPath = strfolderPath;
                                }
                            }
                            else
                            {
                                destinationPath = @"\\?\" + destinationPath;
                            }
                        }
                    }

                    var filestatus = new CReadWriteProgressStatus();
                    // The progress line names the Box source and the local target.
                    filestatus.WriteOrUpdateJobStatus("Processing File from " + folderObject.GetPath() + "\\" + tempFileName + " to " + destinationPath, strProjectGuid, strJobGuid);
                    new CReadWriteCurrentProcessingDetails().AddFileDetail(new CurrentProcessedFileDetail()
                    {
                        FilePath = destinationPath,
                        FileName = Path.GetFileName(destinationPath),
                        FileSize = fileSize.ToString(),
                        ProcessedSizeRead = "0",
                        ProcessedSizeWrite="0"
                    }, strProjectGuid, strJobGuid);
                    // Keeps the final local path for the summary and log updates below.
                    destPath = destinationPath;

                    CFileDetail cFileDetail = new CFileDetail();
                    cFileDetail.SourceFileName = folderObject.GetPath() + "\\" + tempFileName;
                    cFileDetail.DestinationFileName = destinationPath;
                    cFileDetail.Status = "Processing";
                    cFileDetail.ErrorDetail = "";
                    string tempFileId = "";

                    // An empty id or "1" means the current content, keyed by the file id; any
                    // other value is a version id and becomes the key.
                    // UpdateFileDetailAndFolderDetail uses the same rule, so its final entry
                    // replaces this one.
                    if (versionId == "" || versionId == "1")
                    {
                        tempFileId = fileId;
                    }
                    else
                    {
                        tempFileId = versionId;
                    }
                    cFileDetail.FileId = tempFileId;
                    var fileDetail = new CReadWriteBackupLog();
                    if (strBackupLogWriteOrNot == "1")
                    {
                        // Buffered with status Processing; the final status later overwrites it
                        // under the same key.
                        m_FilesDetails.Add(tempFileId, cFileDetail);
                    }
                    // An empty file needs no download. FileMode.Append creates the file if it is
                    // missing and leaves an existing one as it is. The file counts as completed
                    // without touching the byte total or the license storage.
                    if (fileSize == 0)
                    {
                        using (System.IO.FileStream fileStream = new System.IO.FileStream(destinationPath, System.IO.FileMode.Append))
                        {
                        }
                        cSessionInfo.lTotalSuccessFileCount += 1;
                        lSuccessFileCount ++;
                        UpdateFileDetailAndFolderDetail(folderObject, tempFileName, versionId, fileId, destPath, "Completed", "1", "0", strProjectGuid, strJobGuid, sessionId, null, strBackupLogWriteOrNot);

                        new CReadWriteCurrentProcessingDetails().RemoveFileDetail(destinationPath, strProjectGuid, strJobGuid);
                        new CReadWriteCurrentProcessingDetails().UpdateFolderDetail(new CurrentProcessedFolderDetail() {
                            FolderPath=Path.GetDirectoryName(destinationPath),
                            TotalFileCount="1",
                            ProcessedFileCount="1"
                        }, strProjectGuid, strJobGuid);
                        return true;
                    }
                    else
                    {
                        // Up to five calls to FinalFileDownLoad are made. retryCount counts only
                        // failures, so any exit before five failures, by success or by a stop,
                        // leads to the else branch. Example: success on the third call leaves
                        // retryCount at 2.
                        int retryCount = 0;
                        string strErrMsg = string.Empty;
                        for (int itemp = 0; itemp < 5; itemp++)
                        {
                            // Reports zero read and written bytes for the file before each
                            // attempt.
                            new CReadWriteCurrentProcessingDetails().UpdateFileDetail(destinationPath, "0", "0",strProjectGuid,strJobGuid, true);
                            // A stop ends the attempts; the outcome is then settled below from
                            // bisCancel and from whether the file exists.
                            if (!CheckCancellationAndPauseStatus(Path.GetDirectoryName(destPath), strProjectGuid, strJobGuid, sessionId))
                            {
                                break;
                            }
                            // Cleared each time, so the message kept after the loop belongs to the
                            // last attempt.
                            strErrMsg = string.Empty;
                            if (FinalFileDownLoad(destinationPath, fileId, versionId, fileSize, userClient, cFilterInfo, ref strErrMsg, strProjectGuid, strJobGuid, sessionId))
                            {
                                break;
                            }
                            WriteErrorLog(new Exception("Failed to Download file " + destinationPath + "  " + string.Format("in FinalFileDownload() And RetryCount {0}", itemp + 1)), strProjectGuid, strJobGuid, sessionId.ToString());
                            retryCount++;
                        }

                        // All five attempts failed.
                        if (retryCount >= 5)
                        {
                            if (!bisCancel)
                            {
                                // A failure without a stop is counted in the session's
                                // lTotalFileCount and in the folder's failed count. The last
                                // attempt's error text goes into the summary.
                                cSessionInfo.lTotalFileCount += 1;
                                lFailedFileCount ++;
                                UpdateFileDetailAndFolderDetail(folderObject, tempFileName, versionId, fileId, destPath, "Failed", "0", "1", strProjectGuid, strJobGuid, sessionId, strErrMsg, strBackupLogWriteOrNot);

                                new CReadWriteCurrentProcessingDetails().RemoveFileDetail(destinationPath, strProjectGuid, strJobGuid);
                                new CReadWriteCurrentProcessingDetails().UpdateFolderDetail(new CurrentProcessedFolderDetail()
                                {
                                    FolderPath = Path.GetDirectoryName(destinationPath),
                                    TotalFileCount = "1",
                                    ProcessedFileCount = "1"
                                }, strProjectGuid, strJobGuid);
                            }
                            else
                            {
                                // A stop during a fifth failing attempt is recorded as aborted
                                // rather than failed.
                                UpdateFileDetailAndFolderDetail(folderObject, tempFileName, versionId, fileId, destPath, "Aborted by User", "0", "0", strProjectGuid, strJobGuid, sessionId, null, strBackupLogWriteOrNot);
                                new CReadWriteCurrentProcessingDetails().RemoveFileDetail(destinationPath, strProjectGuid, strJobGuid);
                                new CReadWriteCurrentProcessingDetails().UpdateFolderDetail(new CurrentProcessedFolderDetail()
                                {
                                    FolderPath = Path.GetDirectoryName(destinationPath),
                                    TotalFileCount = "1",
                                    ProcessedFileCount = "1"
                                }, strProjectGuid, strJobGuid);
                            }
                        }
                        else
                        {
                            new CReadWriteCurrentProcessingDetails().UpdateFolderDetail(new CurrentProcessedFolderDetail()
                            {
                                FolderPath = Path.GetDirectoryName(destinationPath),
                                TotalFileCount = "1",
                                ProcessedFileCount = "1"
                            }, strProjectGuid, strJobGuid);
                            // Normal success: the byte total, the counts, the summary and the
                            // license storage are all updated.
                            if (!bisCancel)
                            {
                                lTotalBackupSize += fileSize;
                                cSessionInfo.lTotalSuccessFileCount += 1;
                                lSuccessFileCount ++;
                                UpdateFileDetailAndFolderDetail(folderObject, tempFileName, versionId, fileId, destPath, "Completed", "1", "0", strProjectGuid, strJobGuid, sessionId, null, strBackupLogWriteOrNot);
                                licenseValidator.AddStorage(fileSize);
                                new CReadWriteCurrentProcessingDetails().RemoveFileDetail(destinationPath, strProjectGuid, strJobGuid);

                            }
                            else if (File.Exists(destinationPath)) // if cancel has done by user
                            {
                                // FinalFileDownLoad deletes its partial file when a stop
                                // interrupts it, so a file still present after a stop is counted
                                // as completed.
                                lTotalBackupSize += fileSize;
                                cSessionInfo.lTotalSuccessFileCount += 1;
                                lSuccessFileCount++;
                                UpdateFileDetailAndFolderDetail(folderObject, tempFileName, versionId, fileId, destPath, "Completed", "1", "0", strProjectGuid, strJobGuid, sessionId, null, strBackupLogWriteOrNot);
                                licenseValidator.AddStorage(fileSize);
                                new CReadWriteCurrentProcessingDetails().RemoveFileDetail(destinationPath, strProjectGuid, strJobGuid);
                            }
                            else
                            {
                                // Stopped with no file on disk: recorded as aborted and not
                                // counted.
                                UpdateFileDetailAndFolderDetail(folderObject, tempFileName, versionId, fileId, destPath, "Aborted by User", "0", "0", strProjectGuid, strJobGuid, sessionId, null, strBackupLogWriteOrNot);
                                new CReadWriteCurrentProcessingDetails().RemoveFileDetail(destinationPath, strProjectGuid, strJobGuid);
                            }
                        }
                    }
                }
                else
                {
                    // The parent folder is marked License Limit Exceeded, and m_strErrMsg is set
                    // for StartBackup. Returning false then stops every enclosing loop.
                    CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();
                    cReadWriteBackupSummary.UpdateFolderStatus(Path.GetDirectoryName(destinationPath), strProjectGuid, strJobGuid, sessionId.ToString(), "License Limit Exceeded", DateTime.Now.ToString());
                    WriteErrorLog(new Exception("License Limit Exceeded"), strProjectGuid, strJobGuid, sessionId.ToString());
                    m_strErrMsg = "License Limit Exceeded";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, and true lets the remaining files proceed.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }
        /// <summary>
        /// Gets   file name of given version.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="version">The version.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        private void GetFileName(ref string fileName, int version,string strProjectGuid, string strJobGuid, int sessionId)
        {
            try
            {
                Validator obValidator = new Validator();
                // Invalid characters are replaced before the name is split into stem and
                // extension.
                obValidator.ReplaceInvalidChar(ref fileName, "*:?<>|\\/\"");
                string extension = Path.GetExtension(fileName);
                // Example: Report.docx with version 3 becomes Report(Version 3.0).docx, and a name
                // without an extension becomes Report(Version 3.0). If an exception occurs, the
                // name is left as it was at that point.
                string targetFileName = string.Format("{0}(Version {1}.0)", Path.GetFileNameWithoutExtension(fileName), version);
                targetFileName = targetFileName + extension;
                fileName = targetFileName;
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
        }

        /// <summary>
        /// Gets the number of deleted versions.
        /// </summary>
        /// <param name="boxFileVersionCollection">The box file version collection.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns></returns>
        private int GetNumberOfDeletedVersions(BoxCollection<BoxFileVersion> boxFileVersionCollection, string strProjectGuid, string strJobGuid, int sessionId)
        {
            // Counts entries with a TrashedAt value; these are the ones skipped when versions are
            // numbered. On an exception the count so far is returned.
            int numberofdeletedversion = 0;
            try
            {
                foreach (BoxFileVersion version in boxFileVersionCollection.Entries)
                {
                    if (version.TrashedAt != null)
                    {
                        numberofdeletedversion++;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return numberofdeletedversion;
        }
        /// <summary>
        /// Checks the filter.
        /// </summary>
        /// <param name="cFilterInfo">The c filter information.</param>
        /// <param name="fileModificationDate">The file modification date.</param>
        /// <param name="fileExtension">The file extension.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns></returns>
        private bool CheckFilter(IMigrationFilter cFilterInfo, DateTime fileModificationDate, string fileExtension, string strProjectGuid, string strJobGuid, int sessionId)
        {
            // Returns true when the file passes every enabled filter; if an exception occurs it is
            // logged and the file is let through.
            try
            {
                if (cFilterInfo.GetDateModificationCheck())
                {
                    // The range is inclusive: only dates strictly before the start or strictly
                    // after the end are rejected.
                    if (fileModificationDate < cFilterInfo.GetStartDate() || fileModificationDate > cFilterInfo.GetEndDate())
                    {
                        return false;
                    }
                }
                if (cFilterInfo.GetFileTypeCheck())
                {
                    // A non-empty include list wins, and the exclude list is then ignored.
                    if (cFilterInfo.GetIncludeFileType() != "")
                    {
                        // Each comma-separated entry is reduced with Path.GetExtension and
                        // compared case-insensitively, so *.PDF, .pdf and a.pdf all match .pdf. An
                        // entry without a dot, such as pdf, reduces to an empty string and matches
                        // only files that have no extension.
                        string[] includeFileTypes = cFilterInfo.GetIncludeFileType().Split(',');
                        bool includeflag = false;
                        foreach (string extension in includeFileTypes)
                        {
                            if (Path.GetExtension(extension).ToLower() == fileExtension.ToLower())
                            {
                                includeflag = true;
                            }
                        }
                        return includeflag;
                    }
                    else
                    {
                        // Exclude list: same comparison, and any match rejects the file.
                        string[] excludeFileTypes = cFilterInfo.GetExcludeFileType().Split(',');
                        foreach (string extension in excludeFileTypes)
                        {
                            if (Path.GetExtension(extension).ToLower() == fileExtension.ToLower())
                            {
                                return false;
                            }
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
        /// Finals the file down load.
        /// </summary>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="fileId">The file id.</param>
        /// <param name="versionId">The version id.</param>
        /// <param name="userClient">The user client.</param>
        /// <param name="cFilterInfo">The c filter information.</param>
        /// <param name="rstrErrMsg">The string error MSG.</param>
        /// <returns></returns>
        private bool FinalFileDownLoad(string destinationPath, string fileId, string versionId, long fileSize, Box.V2.BoxClient userClient, IMigrationFilter cFilterInfo, ref string rstrErrMsg, string strProjectGuid, string strJobGuid, int sessionId)
        {
            // Writes one file or version to disk, in a single request below the chunk size and in
            // ranged requests otherwise. The single-request path deletes the file and returns
            // false when its attempts run out or a stop arrives. The chunked path does so only
            // when a stop leaves the last chunk unwritten. Any exception also deletes the file and
            // returns false, with the messages in rstrErrMsg.
            try
            {

                // Chunk size of 20971520 bytes (20 × 1024 × 1024).
                int maxSizePerChunk = 20971520;
                // retryCount starts at 0, and attempts continue while it is at most 3. That gives
                // four attempts, with waits of 5, 10, 20 and 40 seconds after the failures.
                int retryCount = 0;
                bool bIsErrorFound = false;
                string strErrMsg = "";
                int time = 5000;
                // Files smaller than one chunk are fetched whole; GetStream treats the offsets 0
                // and 0 passed here as the whole file.
                if (fileSize < maxSizePerChunk)
                {
                    // Append mode writes after any bytes already in the file. The starting
                    // position is remembered so that each retry writes over what the previous
                    // attempt left behind.
                    using (System.IO.FileStream fileStream = new System.IO.FileStream(destinationPath, System.IO.FileMode.Append, System.IO.FileAccess.Write))
                    {
                        long fileStreamPosition = fileStream.Position;
                        do
                        {
                            if (!CheckCancellationAndPauseStatus(Path.GetDirectoryName(destinationPath), strProjectGuid, strJobGuid, sessionId))
                            {
                                break;
                            }
                            fileStream.Position = fileStreamPosition;
                            if (GetAndCopyStream(userClient, versionId, fileId, cFilterInfo, strProjectGuid, strJobGuid, sessionId, ref strErrMsg, fileStream, fileStream.Position, 0, fileSize, destinationPath))
                            {
                                break;
                            }
                            else if (strErrMsg == "No Internet")
                            {
                                // No network: the job is marked NoInternet, and the thread checks
                                // once a second until a network is back or a stop arrives. The
                                // failed attempt still counts.
                                WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());

                                var jobStatus = new CReadWriteJobStatus();
                                jobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                                while (!bisCancel)
                                {
                                    System.Threading.Thread.Sleep(1000);
                                    if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                                    {
                                        break;
                                    }
                                }
                                WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());

                                jobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);

                            }
                            WriteErrorLog(new Exception("Error While Getting Stream or Copying Stream  to File " + destinationPath + " " + string.Format("from 0 to {0} and Retry count {1}", fileSize, retryCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                            retryCount++;
                            bIsErrorFound = true;
                            System.Threading.Thread.Sleep(time);
                            time = time * 2;
                        } while (retryCount <= 3 && bIsErrorFound == true);
                    }
                    // Out of attempts or stopped: the partial file is deleted, and the failure
                    // message is returned to DownLoadFile.
                    if (retryCount >= 4 || bisCancel)
                    {
                        rstrErrMsg = string.Format("Error While Getting Stream or Copying Stream in All Retries from 0 to {0} And File {1}", fileSize, destinationPath);


                        if (File.Exists(destinationPath))
                        {
                            File.Delete(destinationPath);
                        }
                        return false;
                    }
                }
                else
                {
                    // Chunk bounds form a half-open range: GetStream asks for bytes iStart through
                    // iEnd - 1.
                    long iStart = 0;
                    long iEnd = maxSizePerChunk;
                    using (System.IO.FileStream fileStream = new System.IO.FileStream(destinationPath, System.IO.FileMode.Append, System.IO.FileAccess.Write))
                    {
                        do
                        {
                            if (!CheckCancellationAndPauseStatus(Path.GetDirectoryName(destinationPath), strProjectGuid, strJobGuid, sessionId))
                            {
                                break;
                            }
                            // Start of this chunk in the file, restored before each retry so that
                            // a partly written chunk is overwritten.
                            long fileStreamPosition = fileStream.Position;
                            // Retries for a chunk share retryCount and the backoff time with all
                            // earlier chunks. The four failed attempts allowed therefore cover the
                            // whole file, not each chunk separately.
                            do
                            {
                                if (!CheckCancellationAndPauseStatus(Path.GetDirectoryName(destinationPath), strProjectGuid, strJobGuid, sessionId))
                                {
                                    break;
                                }
                                fileStream.Position = fileStreamPosition;
                                if (GetAndCopyStream(userClient, versionId, fileId, cFilterInfo, strProjectGuid, strJobGuid, sessionId, ref strErrMsg, fileStream, fileStream.Position, iStart, iEnd, destinationPath))
                                {
                                    new CReadWriteCurrentProcessingDetails().UpdateFileDetail(destinationPath, (iEnd- iStart +1).ToString(), (iEnd - iStart + 1).ToString(), strProjectGuid, strJobGuid, false);
                                    break;
                                }
                                else if (strErrMsg == "No Internet")
                                {
                                    WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());

                                    var jobStatus = new CReadWriteJobStatus();
                                    jobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                                    while (!bisCancel)
                                    {
                                        System.Threading.Thread.Sleep(1000);
                                        if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                                        {
                                            break;
                                        }
                                    }
                                    WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());

                                    jobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                                }
                                WriteErrorLog(new Exception("Error While Getting Stream or Copying Stream  to File " + destinationPath + " " + string.Format("from 0 to {0} and Retry count {1}", fileSize, retryCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                                retryCount++;
                                bIsErrorFound = true;
                                System.Threading.Thread.Sleep(time);
                                time = time * 2;
                            } while (retryCount <= 3 && bIsErrorFound == true);
                            // Attempts used up, or a stop: the error text is set and the chunk
                            // loop ends.
                            if (retryCount >= 4 || bisCancel)
                            {
                                rstrErrMsg = "Error While Getting Stream or Copying Stream  " + string.Format("in All Retries from {0} to {1} And File {2}", iStart, iEnd, destinationPath);
                                
                                break;
                            }
                            // The chunk just written ended exactly at the file size.
                            if (iEnd == fileSize)
                            {
                                break;
                            }
                            // Advances to the next chunk, which is either a full chunk or whatever
                            // remains. Example: a 50,000,000-byte file gives chunks ending at
                            // 20,971,520, 41,943,040 and 50,000,000, the last one 8,056,960 bytes
                            // long. A file of exactly 20,971,520 bytes takes this branch and
                            // finishes after one chunk.
                            iStart = iEnd;
                            if ((fileSize - iEnd < maxSizePerChunk))
                            {
                                iEnd = iEnd +(fileSize - iEnd);
                            }
                            else
                            {
                                iEnd = iEnd + maxSizePerChunk;
                            }
                        } while (iEnd <= fileSize);
                    }

                    // A stop before the last chunk was written removes the partial file.
                    if (bisCancel && iEnd != fileSize)
                    {
                        if (File.Exists(destinationPath))
                        {
                            File.Delete(destinationPath);
                        }
                        return false;
                    }
                   
                }
            }
            catch (Exception ex)
            {
                // Any exception removes the file and joins the outer and inner messages for the
                // caller.
                if (File.Exists(destinationPath))
                {
                    File.Delete(destinationPath);
                }
                rstrErrMsg = ex.Message;
                var innerEx = ex;
                while (innerEx.InnerException != null)
                {
                    rstrErrMsg = rstrErrMsg + "  " + innerEx.InnerException.Message;
                    innerEx = innerEx.InnerException;
                }
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Gets the stream.
        /// </summary>
        /// <param name="VersionId">The version id.</param>
        /// <param name="fileId">The file id.</param>
        /// <param name="boxClient">The box client.</param>
        /// <param name="cFilterInfo">The c filter information.</param>
        /// <param name="startOffset">The start offset.</param>
        /// <param name="endOfset">The end ofset.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="strErrMsg">The string error MSG.</param>
        /// <returns></returns>
        private System.IO.Stream GetStream(string VersionId, string fileId, Box.V2.BoxClient boxClient, IMigrationFilter cFilterInfo, long startOffset, long endOfset, string strProjectGuid, string strJobGuid, int sessionId, ref string strErrMsg)
        {
            // Opens a download stream for the current content (version id empty or "1") or for a
            // given version. It fetches either the whole file (both offsets 0) or the inclusive
            // byte range startOffset to endOfset - 1. The timeout is GetTimeOut() minutes. The
            // call is awaited through Result, so failures arrive wrapped in an AggregateException.
            // Returns null on any failure, with strErrMsg set to "No Internet" when no network is
            // available.
            try
            {
                System.IO.Stream stream = null;
                if (VersionId == "" || VersionId == "1")
                {
                    if (startOffset == 0 && endOfset == 0)
                    {
                        stream = boxClient.FilesManager.DownloadAsync(fileId, null, TimeSpan.FromMinutes(Convert.ToInt32(cFilterInfo.GetTimeOut()))).Result;
                    }
                    else
                    {
                        // The end passed is endOfset - 1 because the range end is inclusive; a
                        // chunk from 0 to 20971520 requests bytes 0 to 20971519.
                        stream = boxClient.FilesManager.DownloadAsync(fileId, null, TimeSpan.FromMinutes(Convert.ToInt32(cFilterInfo.GetTimeOut())), startOffset, endOfset - 1).Result;
                    }
                }
                else
                {
                    if (startOffset == 0 && endOfset == 0)
                    {
                        stream = boxClient.FilesManager.DownloadAsync(fileId, VersionId, TimeSpan.FromMinutes(Convert.ToInt32(cFilterInfo.GetTimeOut()))).Result;
                    }
                    else
                    {

                        stream = boxClient.FilesManager.DownloadAsync(fileId, VersionId, TimeSpan.FromMinutes(Convert.ToInt32(cFilterInfo.GetTimeOut())), startOffset, endOfset - 1).Result;
                    }
                }
                return stream;
            }
            catch (Exception ex)
            {

                // Without a network the caller gets the "No Internet" marker and nothing is
                // logged; other errors are logged here.
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    strErrMsg = "No Internet";
                    return null;
                }
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return null;
        }
        private void UpdateFileDetailAndFolderDetail(CBoxObject folderObject, string fileName, string versionId, string fileId, string destinationPath, string fileStatus, string successFileCount, string failFileCount, string strProjectGuid, string strJobGuid, int sessionID, string errorDetail, string strBackupLogWriteOrNot)
        {
            // Records a finished file: replaces its buffered log entry and reports its counts to
            // the folder's summary row.
            try
            {
                var cFileDetail = new CFileDetail();
                var cReadWriteBackupLog = new CReadWriteBackupLog();
                cFileDetail.SourceFileName = folderObject.GetPath() + "\\" + fileName;
                cFileDetail.DestinationFileName = destinationPath;
                cFileDetail.Status = fileStatus;
                cFileDetail.ErrorDetail = errorDetail;
                string tempFileID = "";
                // Same key rule as DownLoadFile, so the indexer below replaces the Processing
                // entry written there.
                if (versionId == "" || versionId == "1")
                {
                    tempFileID = fileId;
                }
                else
                {
                    tempFileID = versionId;
                }
                cFileDetail.FileId = tempFileID;
                if (strBackupLogWriteOrNot == "1")
                {
                    m_FilesDetails[tempFileID] = cFileDetail;
                    // Each file adds exactly one key, so the buffer reaches exactly 5000 and is
                    // flushed at that point; the remainder is written when the folder ends.
                    if (m_FilesDetails.Count == 5000)
                    {

                        cReadWriteBackupLog.WriteOrAppendBackupLog(m_FilesDetails, strProjectGuid, strJobGuid, sessionID.ToString());
                        m_FilesDetails.Clear();
                    }
                }

                var cReadWriteBackupSummary = new CReadWriteBackupSummary();

                var cErrorDetail = new CErrorDetail();
                // Only a non-null error text creates an error entry; completed and aborted files
                // pass null.
                if (errorDetail != null)
                {
                    cErrorDetail.FileName = Path.GetFileName(cFileDetail.SourceFileName);
                    cErrorDetail.ErrorInfo = cFileDetail.ErrorDetail;
                }
                else
                {
                    cErrorDetail = null;
                }




                // Passes the file's success and fail counts as "1"/"0" strings, any error entry,
                // the local file's parent directory, and the folder's running byte total.
                cReadWriteBackupSummary.UpdateFolderDetail(successFileCount, failFileCount, cErrorDetail, Path.GetDirectoryName(destinationPath), strProjectGuid, strJobGuid, sessionID.ToString(), lTotalBackupSize.ToString());

            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionID.ToString());
            }
        }
        /// <summary>
        /// Downs the load most recent versions.
        /// </summary>
        /// <param name="folderObject">The folder object.</param>
        /// <param name="fileId">The file id.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="cFilterInfo">The c filter information.</param>
        /// <param name="boxClient">The box client.</param>
        /// <param name="numberofRecentVersions">The numberof recent versions.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns></returns>
        private bool DownLoadMostRecentVersions(CBoxObject folderObject, string fileId, string destinationPath, IMigrationFilter cFilterInfo, Box.V2.BoxClient boxClient, int numberofRecentVersions, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, string strFileName, CSessionInfo cSessionInfo)
        {
            // Saves the current content plus older non-trashed versions until
            // numberofRecentVersions files in total have been handled, numbering them the same way
            // DownloadAllVersion does. As there, the info fetch and the version-list fetch share
            // one retryCount, so the list gets only the attempts the info loop left.
            try
            {

                BoxFile fileDetail = null;
                string strErrMsg = "";
                int retryCount = 1;
                Boolean bIsErrorFound = false;
                int time = 5000;
                do
                {
                    if (!CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId))
                    {
                        break;
                    }
                    fileDetail = GetFileDetail(boxClient, fileId, ref strErrMsg, strProjectGuid, strJobGuid, sessionId.ToString());
                    if (fileDetail == null)
                    {
                        if (strErrMsg == "No Internet")
                        {
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());

                            var jobStatus = new CReadWriteJobStatus();
                            jobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (!NetworkInterface.GetIsNetworkAvailable() && !bisCancel)
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                            WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());

                            jobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            retryCount++;
                            bIsErrorFound = true;
                        }
                        else
                        {
                            retryCount++;
                            bIsErrorFound = true;
                        }
                        var strError = "Error while getting File " + destinationPath + "/" + strFileName + " Information to Get Its Versions And Error is " + strErrMsg + " " + string.Format("retry Count {0}", retryCount);
                        WriteErrorLog(new Exception(strError), strProjectGuid, strJobGuid, sessionId.ToString());
                        System.Threading.Thread.Sleep(time);
                        time = time * 2;
                    }
                    else
                    {
                        bIsErrorFound = false;
                    }

                } while (retryCount <= 3 & bIsErrorFound == true);

                if (retryCount >= 4 || bisCancel)
                {
                    var strError = "Error while Getting Information of file " + destinationPath + "/" + strFileName + " to Get Its Versionsin All Retries";
                    WriteErrorLog(new Exception(strError), strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }

                    BoxCollection<BoxFileVersion> fileVersions = new BoxCollection<BoxFileVersion>();
                 time = 5000;
                do
                {
                    if (!CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId))
                    {
                        break;
                    }
                    if (!GetFileVersion(ref fileVersions, boxClient, fileId, ref strErrMsg, strProjectGuid, strJobGuid, sessionId))
                    {
                        if (strErrMsg == "No Internet")
                        {
                            fileVersions = null;
                            fileVersions = new BoxCollection<BoxFileVersion>();
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());

                            var jobStatus = new CReadWriteJobStatus();
                            jobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (!NetworkInterface.GetIsNetworkAvailable() && !bisCancel)
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                            WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());

                            jobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            retryCount++;
                            bIsErrorFound = true;
                        }
                        else
                        {
                            retryCount++;
                            bIsErrorFound = true;
                        }
                        var strError = "Error while getting Versions of File " + destinationPath + "/" + strFileName + " And Error is " + strErrMsg + " " + string.Format("retry Count {0}", retryCount);
                        WriteErrorLog(new Exception(strError), strProjectGuid, strJobGuid, sessionId.ToString());
                        System.Threading.Thread.Sleep(time);
                        time = time * 2;
                    }
                    else
                    {
                        bIsErrorFound = false;
                    }
                } while (retryCount <= 3 & bIsErrorFound == true);

                if (retryCount >= 4 || bisCancel)
                {
                    var strError = "Error while getting Versions of File " + destinationPath + "/" + strFileName + "in All Retries";
                    WriteErrorLog(new Exception(strError), strProjectGuid, strJobGuid, sessionId.ToString());
                    return true;
                }
                // Numbering starts one above the non-trashed history entries, with the current
                // content as the highest version.
                int iVersionCount = fileVersions.Entries.Count + 1 - GetNumberOfDeletedVersions(fileVersions, strProjectGuid, strJobGuid, sessionId);
                var strFileName1 = fileDetail.Name;
                GetFileName(ref strFileName1, iVersionCount, strProjectGuid, strJobGuid, sessionId);
                iVersionCount = iVersionCount - 1;
                // The current content uses up one of the requested versions.
                numberofRecentVersions = numberofRecentVersions - 1;
                if (CheckFilter(cFilterInfo, fileDetail.ModifiedAt.GetValueOrDefault().DateTime, Path.GetExtension(strFileName1), strProjectGuid, strJobGuid, sessionId) == true)
                {
                    destinationPath = destinationPath.Trim();
                    if (!DownLoadFile(Path.Combine(destinationPath, strFileName1), fileId, "1", fileDetail.Name, fileDetail.Size.Value, folderObject, boxClient, cFilterInfo, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                    {
                        return false;
                    }
                }
                foreach (BoxFileVersion version in fileVersions.Entries)
                {

                    if (version.TrashedAt == null)
                    {
                        // Stops when the requested count is used up or the numbering reaches 0.
                        // Example: 3 requested with 5 untrashed entries saves the current content
                        // as 6.0, then 5.0 and 4.0, at which point the count hits 0. With 0
                        // requested the count drops to -1 and never equals 0, so only the
                        // numbering ends the loop and every version is saved.
                        if (!CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId) || numberofRecentVersions == 0 || iVersionCount == 0)
                        {
                            break;
                        }
                        var strFileName11 = fileDetail.Name;
                        GetFileName(ref strFileName11, iVersionCount, strProjectGuid, strJobGuid, sessionId);
                        iVersionCount = iVersionCount - 1;
                        numberofRecentVersions = numberofRecentVersions - 1;
                        // Date and extension come from the file itself, so every version gets the
                        // same filter result.
                        if (CheckFilter(cFilterInfo, fileDetail.ModifiedAt.GetValueOrDefault().DateTime, Path.GetExtension(strFileName11), strProjectGuid, strJobGuid, sessionId) == true)
                        {
                            destinationPath = destinationPath.Trim();
                            if (!DownLoadFile(Path.Combine(destinationPath, strFileName11), fileId, version.Id, fileDetail.Name, version.Size.Value, folderObject, boxClient, cFilterInfo, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo))
                            {
                                return false;
                            }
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

        private bool GetFilesAndFoldersOfFolder(Box.V2.BoxClient userClient, CBoxObject folderObject, List<CBoxObject> childFolders, ref string strNextMarker, ref string strErrMsg)
        {
            // Fetches one page of up to 1000 items with marker-based paging and splits it: file
            // items are queued together as one list, and any other item becomes a child
            // CBoxObject. strNextMarker is updated only after a successful call, so a retry asks
            // for the same page again. A null marker from the service marks the last page.
            try
            {

                BoxCollectionMarkerBased<BoxItem> folderItemsAndSubFolders = null;
                if (strNextMarker == null)
                {
                    // A null marker requests the first page. The folder id is read through
                    // GetUserId, which matches how child folders store it below.
                    folderItemsAndSubFolders = userClient.FoldersManager.GetFolderItemsMarkerBasedAsync(folderObject.GetUserId(), 1000).Result;
                }
                else
                {
                    folderItemsAndSubFolders = userClient.FoldersManager.GetFolderItemsMarkerBasedAsync(folderObject.GetUserId(), 1000, strNextMarker).Result;
                }
                strNextMarker = folderItemsAndSubFolders.NextMarker;
                List<BoxItem> files = new List<BoxItem>();
                foreach (BoxItem bItem in folderItemsAndSubFolders.Entries)
                {
                    if (bItem.Type == "file")
                    {
                        files.Add(bItem);
                    }
                    else
                    {
                        // Child folders keep the parent's check state and get a path one level
                        // deeper. Through SetId they also carry the same user id that StartBackup
                        // reads with GetId.
                        CBoxObject childFolder = new CBoxObject();
                        childFolder.SetUserId(bItem.Id);
                        childFolder.SetCheckState(folderObject.GetCheckState());
                        childFolder.SetLastModification(bItem.ModifiedAt.GetValueOrDefault().UtcDateTime);
                        childFolder.SetName(bItem.Name);
                        childFolder.SetPath(Path.Combine(folderObject.GetPath(), bItem.Name));
                        childFolder.SetSize(0);
                        childFolder.SetTypeString("folder");
                        childFolder.SetId(folderObject.GetId());
                        childFolders.Add(childFolder);
                    }
                }
                // The list is queued even when the page held no files; the enumerators rely on
                // this to see that the first page arrived.
                lock (lockQueue)
                {
                    boxCollections.Enqueue(files);
                }
            }
            catch (Exception ex)
            {
                // Builds the reported text from every nested message plus the outer stack trace.
                // Nothing is logged here; GetFilesAndFolders logs the text.
                strErrMsg = ex.Message;
                var tempEx = ex;
                while(ex.InnerException!=null)
                {
                    strErrMsg = strErrMsg + " " + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMsg = strErrMsg + " " + tempEx.StackTrace;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Enumurates the and download files.
        /// </summary>
        /// <param name="folderObject">The folder object.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="migrationFilter">The migration filter.</param>
        /// <param name="boxClient">The box client.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns></returns>
        private bool EnumrateAndDownloadFiles(List<BoxItem> files, CBoxObject folderObject, string destinationPath, IMigrationFilter migrationFilter, Box.V2.BoxClient boxClient, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            // Downloads the files of one page in order. A stop ends the page and returns true,
            // while a license stop from DownloadVersion returns false at once.
            try
            {
                foreach (BoxItem file in files)
                {
                    if (!CheckCancellationAndPauseStatus(destinationPath, strProjectGuid, strJobGuid, sessionId))
                    {
                        break;
                    }
                    if (!DownloadVersion(folderObject, file.Id, destinationPath, migrationFilter, boxClient, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, file.Name, cSessionInfo))
                    {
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
        /// Gets the file version.
        /// </summary>
        /// <param name="fileVersions">The file versions.</param>
        /// <param name="boxClient">The box client.</param>
        /// <param name="fileId">The file id.</param>
        /// <param name="strErrMsg">The string error MSG.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns></returns>
        public bool GetFileVersion(ref BoxCollection<BoxFileVersion> fileVersions, Box.V2.BoxClient boxClient, string fileId, ref string strErrMsg, string strProjectGuid, string strJobGuid, int sessionId)
        {
            // Replaces fileVersions only when the call succeeds. On failure it is left as it was
            // and false is returned, with "No Internet" set when no network is available and the
            // error logged otherwise.
            try
            {
                fileVersions = boxClient.FilesManager.ViewVersionsAsync(fileId, null, 0, 100, true).Result;
            }
            catch (Exception ex)
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    strErrMsg = "No Internet";
                    return false;
                }
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the and copy stream.
        /// </summary>
        /// <param name="userClient">The user client.</param>
        /// <param name="versionId">The version id.</param>
        /// <param name="fileId">The file id.</param>
        /// <param name="cFilterInfo">The c filter information.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="strErrMsg">The string error MSG.</param>
        /// <param name="fileStream">The file stream.</param>
        /// <param name="filePosition">The file position.</param>
        /// <param name="startOffset">The start offset.</param>
        /// <param name="endOfset">The end ofset.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <returns></returns>
        private bool GetAndCopyStream(Box.V2.BoxClient userClient, string versionId, string fileId, IMigrationFilter cFilterInfo, string strProjectGuid, string strJobGuid, int sessionId, ref string strErrMsg, System.IO.FileStream fileStream, long filePosition, long startOffset, long endOfset, string destinationPath)
        {
            // Copies one download stream into fileStream, starting at filePosition. Returns false
            // when no stream could be opened, when no network is available, after four timed-out
            // copies, on a stop, or on any exception.
            try
            {
                using (System.IO.Stream stream = GetStream(versionId, fileId, userClient, cFilterInfo,startOffset,endOfset,strProjectGuid,strJobGuid, sessionId,ref strErrMsg))
                {
                    if (stream != null)
                    {
                        bool bIsErrorFound = false;
                        int retryCount = 0;
                        do
                        {
                            if (!CheckCancellationAndPauseStatus(Path.GetDirectoryName(destinationPath), strProjectGuid, strJobGuid, sessionId))
                            {
                                break;
                            }
                            // Each attempt rewinds the file to the position where the chunk
                            // starts.
                            fileStream.Position = filePosition;
                            if (stream.CanTimeout)
                            {
                                // The read timeout and the wait use the same limit, GetTimeOut()
                                // minutes in milliseconds; a setting of 5 gives 300000 ms.
                                stream.ReadTimeout = Convert.ToInt32(cFilterInfo.GetTimeOut() * 60 * 1000);
                            }
                            var func = stream.CopyToAsync(fileStream, 81920);
                            // Wait returns after the timeout even if the copy is still running,
                            // while a faulted copy throws instead and ends in the catch below. So
                            // the failure branch here handles timeouts.
                            func.Wait(Convert.ToInt32(cFilterInfo.GetTimeOut() * 60 * 1000));
                            if (func.Status != TaskStatus.RanToCompletion)
                            {
                                WriteErrorLog(new Exception("Error While Copying Content to File " + string.Format("from {0} to {1} and", startOffset,endOfset) + string.Format("Retry count {0}", retryCount)), strProjectGuid, strJobGuid, sessionId.ToString());
                                if (!NetworkInterface.GetIsNetworkAvailable())
                                {
                                    strErrMsg = "No Internet";
                                    return false;
                                }
                                retryCount++;
                                bIsErrorFound = true;
                            }
                            else bIsErrorFound = false;
                        } while (retryCount <= 3 && bIsErrorFound == true);
                        // Four timed-out attempts (retryCount 0 to 3) or a stop are reported as
                        // failure to FinalFileDownLoad.
                        if (retryCount >= 4 || bisCancel)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // GetStream has already set the message or logged the error.
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    strErrMsg = "No Internet";
                    return false;
                }
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks the cancellation and pause status.
        /// </summary>
        /// <param name="strDestinationPath">The string destination path.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns></returns>
        private bool CheckCancellationAndPauseStatus(string strDestinationPath, string strProjectGuid, string strJobGuid, int sessionId)
        {
            // Returns false only when a stop has been requested. While paused, it marks the folder
            // and the session Paused and blocks in 2-second steps; on resume it sets them back to
            // Processing and Running. A stop that arrives during the pause still returns true
            // here; the caller sees it at its next check or through its own bisCancel test.
            try
            {
                if (bisCancel)
                {
                    m_strErrMsg= "Aborted By User";
                    return false;
                }
                if (m_bIsPaused)
                {
                    new CReadWriteBackupSummary().UpdateFolderStatus(strDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Paused", "");
                    new CReadWriteJobHistory().UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Paused");
                    while (m_bIsPaused && !bisCancel)
                    {
                        System.Threading.Thread.Sleep(2000);
                    }
                    if (!bisCancel)
                    {
                        new CReadWriteJobHistory().UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Running");
                        new CReadWriteBackupSummary().UpdateFolderStatus(strDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Processing", "");
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors in the status writes are logged and treated as not cancelled.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }
        /// <summary>
        /// Writes the error log.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="strSessionId">The string session identifier.</param>
        private void WriteErrorLog(System.Exception exception, string strProjectGuid, string strJobGuid, string strSessionId, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            try
            {
                // Appends every nested message directly after the outer one, then the text
                // StackTrace and the outer exception's stack trace.
                var errMsg = exception.Message;
                var tempEx = exception;
                while (exception.InnerException != null)
                {
                    errMsg = errMsg + exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                errMsg = errMsg + "StackTrace" + tempEx.StackTrace;
                // The lock keeps writes from the calling thread, the listing task and the timers
                // from overlapping.
                lock (lockErrorLogFile)
                {
                    // The caller's file, member and line, taken from the caller-info attributes,
                    // are passed through unchanged.
                    CLogger.GetInstance().WriteErrorLog(errMsg, strProjectGuid, strJobGuid, strSessionId, file: file, member: member, line: line);
                }
            }
            catch (Exception ex)
            {
                // If logging itself throws, the failure is written to the trace output instead.
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }
        /// <summary>
        /// Gets the file detail.
        /// </summary>
        /// <param name="boxClient">The box client.</param>
        /// <param name="fileId">The file id.</param>
        /// <param name="strErrMsg">The string error MSG.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="strSessionId">The string session identifier.</param>
        /// <returns></returns>
        private BoxFile GetFileDetail(Box.V2.BoxClient boxClient, string fileId, ref string strErrMsg, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            // Fetches the file's metadata, blocking on the async call. Returns null on failure.
            // strErrMsg is set to "No Internet" only when no network is available; otherwise the
            // error is logged and the message left unchanged.
            try
            {

                var fileInformationRequest = boxClient.FilesManager.GetInformationAsync(fileId).Result;
                if (fileInformationRequest != null)
                {
                    return fileInformationRequest;
                }
            }
            catch (Exception ex)
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    strErrMsg = "No Internet";
                    return null;
                }
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
                return null;
            }
            return null;
        }

        /// <summary>
        /// Gets the name of the renamed file.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="strDestinationPath">The string destination path.</param>
        /// <returns></returns>
        private string GetRenamedFileName(int sessionId, string strProjectGuid, string strJobGuid, string strDestinationPath)
        {
            // Finds a free name for a file that blocks a folder. The split looks for '/', which a
            // Windows path does not contain, so the whole path becomes the name, and Path.Combine
            // returns that rooted second part unchanged. Example: C:\B\Docs gives C:\B\Docs_1, or
            // C:\B\Docs_2 if that file exists. Only existing files are tested. On an exception an
            // empty string is returned.
            int iCounter = 1;
            string strRenamedDir = "";
            try
            {
                var strFolderName = strDestinationPath.Substring(strDestinationPath.LastIndexOf('/') + 1);
                var strParentDir = System.IO.Path.GetDirectoryName(strDestinationPath);
                var strNewPath = System.IO.Path.Combine(strParentDir, strFolderName + "_" + iCounter++);
                while (System.IO.File.Exists(System.IO.Path.Combine(strParentDir, strNewPath)))
                {
                    strNewPath = System.IO.Path.Combine(strParentDir, strFolderName + "_" + iCounter++);
                }
                strRenamedDir = System.IO.Path.Combine(strParentDir, strNewPath);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return strRenamedDir;
        }

        public void GetFilesAndFolders(Box.V2.BoxClient userClient, CBoxObject folderObject, List<CBoxObject> childFolders, string strProjectGuid, string strJobGuid, int sessionId, string destinationPath)
        {
            // Runs on the listing task. It fetches page after page until the marker is null or a
            // stop arrives, retries failed pages, and records the outcome in m_taskStatus.
            try
            {
                bool bIsErrorFound = false;
                // retryCount starts at 1 and is not reset between pages. The four failed attempts
                // allowed (the count stops at 5) and the doubling backoff of 5, 10, 20 and 40
                // seconds are therefore shared by the whole listing.
                int retryCount = 1;
                // Counts the pages handled; 0 means the first page.
                int totalretrycount = 0;
                int Time = 5000;
                string strNextOffSetMarker = null;
                do
                {
                    if (bisCancel)
                    {
                        break;
                    }
                    string strErrMsg;
                    do
                    {
                        if (bisCancel)
                        {
                            break;
                        }
                        strErrMsg = "";
                        if (!GetFilesAndFoldersOfFolder(userClient, folderObject, childFolders, ref strNextOffSetMarker, ref strErrMsg))
                        {
                            // With no network, the job is marked NoInternet until a network is
                            // back or a stop arrives; the attempt still counts.
                            if(!NetworkInterface.GetIsNetworkAvailable())
                            {
                                WriteErrorLog(new Exception("No Internet "), strProjectGuid, strJobGuid, sessionId.ToString());

                                var jobStatus = new CReadWriteJobStatus();
                                jobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);

                                while (!NetworkInterface.GetIsNetworkAvailable() && !bisCancel)
                                {
                                    System.Threading.Thread.Sleep(1000);
                                }
                                jobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);

                                WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());

                            } 
                            WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder " + destinationPath + string.Format("And Error is {0} And Retry Count {1}", strErrMsg, retryCount) + string.Format("And  till Page Count {0}", totalretrycount)), strProjectGuid, strJobGuid, sessionId.ToString());
                            retryCount++;
                            bIsErrorFound = true;
                            System.Threading.Thread.Sleep(Time);
                            Time = Time * 2;
                        }
                        else
                        {
                            bIsErrorFound = false;
                        }
                    } while (bIsErrorFound && retryCount < 5);
                    // The first page was never listed: the folder is marked Failed. The marker is
                    // still null, so the listing ends.
                    if (retryCount >= 5 && totalretrycount == 0)
                    {
                        WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder " + destinationPath + string.Format(" In All Retries till Page Count {0}", totalretrycount)), strProjectGuid, strJobGuid, sessionId.ToString());
                        CReadWriteBackupSummary cReadWriteBackupSummary = new CReadWriteBackupSummary();
                        cReadWriteBackupSummary.UpdateFolderStatus(destinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Failed", DateTime.Now.ToString());
                        lock (lockTaskStatus)
                        {
                            m_taskStatus = EnumTaskStatus.Failed;
                        }
                    }
                    else if (retryCount >= 5)
                    {
                        // A later page was given up. The marker is cleared so the listing stops
                        // there, and through PartiallyComplete the folder is later reported as
                        // Failed.
                        strNextOffSetMarker = null;
                        WriteErrorLog(new Exception("Error while Getting Files And Folders of Folder " + destinationPath + string.Format(" In All Retries till Page Count {0}", totalretrycount)), strProjectGuid, strJobGuid, sessionId.ToString());
                        lock (lockTaskStatus)
                        {
                            m_taskStatus = EnumTaskStatus.PartiallyComplete;
                        }
                    }
                    totalretrycount++;
                } while (strNextOffSetMarker != null);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
        }

        private void CreateTimer(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                // Fires at once and then every 2000 ms on a thread-pool thread, checking for pause
                // and resume.
                m_timerToTrackPauseAndResume = new System.Threading.Timer(e => Tracker(strProjectGuid, strJobGuid, strSessionId), null, 0, 2000);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }

        }

        private void KillJob(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                
                var jobStatus = new CReadWriteJobStatus();
                // Reads the job status stored for this project and job.
                var Status = jobStatus.ReadJobStatus(strProjectGuid, strJobGuid);

                // A Stoping status sets the cancel flag and is reset to Ready, so the
                // request is acted on once. Every wait and retry loop ends on this flag.
                if(Status == EnumJobState.Stoping)
                {
                    bisCancel = true;
                    jobStatus.WriteOrUpdateJobStatus(EnumJobState.Ready, strProjectGuid, strJobGuid);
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
                // Polls for a stop request every 2000 ms, independently of the pause timer.
                m_timerToKillProcess = new System.Threading.Timer(e => KillJob(strProjectGuid, strJobGuid, strSessionId), null, 0, 2000);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }

        }
        private void Tracker(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                CReadWriteJobStatus jobStatus = new CReadWriteJobStatus();
                // Paused sets the flag and Resuming clears it; any other status leaves the flag as
                // it was.
                EnumJobState enumJobState = jobStatus.ReadJobStatus(strProjectGuid, strJobGuid);
                if (enumJobState == EnumJobState.Paused)
                {
                    m_bIsPaused = true;
                }
                else if (enumJobState == EnumJobState.Resuming)
                {
                    m_bIsPaused = false;
                    // Writing Running right away means later ticks no longer see Resuming.
                    jobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex,strProjectGuid,strJobGuid,strSessionId);
            }

        }


        /// <summary>
        /// Determines whether the network path for long path exist.
        /// </summary>
        /// <param name="strLongPath">The string long path.</param>
        /// <param name="strProjectGuid">The string project unique identifier.</param>
        /// <param name="strJobGuid">The string job unique identifier.</param>
        /// <param name="strSessionId">The string session identifier.</param>
        /// <returns></returns>
        public bool IsNetworkPathForLogPathExist(string strLongPath, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            bool isNetworkPathForLongPathExist = false;
            try
            {
                // Strips leading backslashes and returns true if there was at least one:
                // \\srv\share gives true, and C:\x gives false. An empty string, or one made only
                // of backslashes, makes Substring throw; the exception is logged and the flag is
                // returned as it stands.
                while (true)
                {
                    if (string.Compare(strLongPath.Substring(0, 1), @"\", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        break;
                    }
                    else
                    {
                        strLongPath = strLongPath.Substring(1);
                        isNetworkPathForLongPathExist = true;
                    }
                }

            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
            return isNetworkPathForLongPathExist;
        }
        #endregion
        #endregion
    }
}
